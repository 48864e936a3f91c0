/*
 * Maintains a ladder diagram grid held in flat byte arrays: each row is max_width (here 105) bytes
 * split into 7-byte cells. In each cell, byte 1 holds an element code in its high nibble and a
 * connection code in its low nibble, byte 2 holds a device code plus a 0x10 down-link bit, bytes 3
 * and 4 hold a device number, and byte 0 holds flag bits. fillinmem, HlineFillin, basecommand,
 * Specfunmemin and Spectokenmemin write elements into LdbMem from MainData's current input. They
 * then call ladmemcorstate on the edited cell and its neighbours to recompute connection codes,
 * and catchcornor and copycornor save and restore those bits around a rewrite. The TLDLink
 * routines give linked 105-byte segments new row and column positions and copy them from ladmem
 * into conmem.
 */
using System;


namespace WindowsApplication1
{
    public partial class LadderForm : LangForm
    {
		/// <summary>
		/// Recomputes the connection code of the cell at row cornorx, column offset cornory from
		/// four bits gathered in cd: 0x1000 when the row above links down into this column, 0x100
		/// when this cell links down to an eligible row below, 0x10 when the left neighbour has one
		/// of the listed element codes, and 0x1 when this cell has one. Rows up to index maxline
		/// must exist in ladreg.
		/// </summary>
		public void ladmemcorstate(int cornorx, int cornory, int max_width, 
			ref byte[] ladreg, int maxline)
		{
			uint cd;

			cd = 0;
			// Cells with element code 0x80 or 0x90, and cells in any row whose first byte has high
			// nibble 0x10, are left untouched.
			if ((ladreg[max_width*cornorx+cornory+1]&0xF0) != 0x80 && (ladreg[max_width*cornorx+cornory+1]&0xF0) != 0x90
																&& (ladreg[max_width*cornorx]&0xF0) != 0x10) 
			{
				// The row check keeps reads above row 0 out; the row above counts only if it is
				// not itself excluded, and it contributes when its cell here carries the link bit
				// or element code 0x60.
				if (cornorx >= 1)
				{
					if ((ladreg[max_width*(cornorx-1)+cornory+1]&0xF0) != 0x80 && (ladreg[max_width*(cornorx-1)+cornory+1]&0xF0) != 0x90 
																			  && (ladreg[max_width*(cornorx-1)]&0xF0) != 0x10)
					{
						cd = (ladreg[max_width*(cornorx-1)+cornory+2]&0x10) == 0x10 || (ladreg[max_width*(cornorx-1)+cornory+1]&0xF0) == 0x60 ? (cd|0x1000) : cd;
					}
				}
				if (maxline >= cornorx+1)
				{
					if ((ladreg[max_width*(cornorx+1)+cornory+1]&0xF0) != 0x80 && (ladreg[max_width*(cornorx+1)+cornory+1]&0xF0) != 0x90 
																			  && (ladreg[max_width*(cornorx+1)]&0xF0) != 0x10)
					{
						cd = (ladreg[max_width*(cornorx)+cornory+2]&0x10) == 0x10 || (ladreg[max_width*(cornorx)+cornory+1]&0xF0) == 0x60 ? (cd|0x100) : cd;
					
						// Before this cell is recomputed, the cell below gets the code that adds
						// an incoming link from above: 3 becomes 6, 2 becomes 9, 4 becomes 7, 5
						// becomes 8, and code 0 on a non-empty cell becomes 9; other codes stay.
						if ((ladreg[max_width*cornorx+cornory+2]&0x10) == 0x10 || (ladreg[max_width*cornorx+cornory+1]&0xF0) == 0x60)
						{
							if ((ladreg[max_width*(cornorx+1)+cornory+1]&0x0F) == 0x03)
							{
								ladreg[max_width * (cornorx + 1) + cornory + 1] &= 0xF0;
								ladreg[max_width * (cornorx + 1) + cornory + 1] |= 0x06;
							}
							else if ((ladreg[max_width * (cornorx + 1) + cornory + 1] & 0x0F) == 0x02)
							{
								ladreg[max_width * (cornorx + 1) + cornory + 1] &= 0xF0;
								ladreg[max_width * (cornorx + 1) + cornory + 1] |= 0x09;
							}
							else if ((ladreg[max_width * (cornorx + 1) + cornory + 1] & 0x0F) == 0x04)
							{
								ladreg[max_width * (cornorx + 1) + cornory + 1] &= 0xF0;
								ladreg[max_width * (cornorx + 1) + cornory + 1] |= 0x07;
							}
							else if ((ladreg[max_width * (cornorx + 1) + cornory + 1] & 0x0F) == 0x05)
							{
								ladreg[max_width * (cornorx + 1) + cornory + 1] &= 0xF0;
								ladreg[max_width * (cornorx + 1) + cornory + 1] |= 0x08;
							}
							else if ((ladreg[max_width * (cornorx + 1) + cornory + 1] & 0x0F) == 0x00)
							{
								if ((ladreg[max_width * (cornorx + 1) + cornory + 1] & 0xF0) != 0x00)
								{
									ladreg[max_width * (cornorx + 1) + cornory + 1] &= 0xF0;
									ladreg[max_width * (cornorx + 1) + cornory + 1] |= 0x09;
								}
							}
						}
					}
					else if ((ladreg[max_width*(cornorx+1)+cornory+1]&0xF0) == 0x80 || (ladreg[max_width*(cornorx+1)+cornory+1]&0xF0) == 0x90 
																						   || (ladreg[max_width*(cornorx+1)]&0xF0) == 0x10)
					{
						// When the row below is excluded, this cell's down-link bit is dropped so
						// no link points into it.
						if ((ladreg[max_width*cornorx+cornory+2]&0x10) == 0x10)
						{
							ladreg[max_width*cornorx+cornory+2] &= 0xEF;
							cd &= 0x10FF;
						}
					}
				}

				// Column offsets below 7 have no left neighbour. Otherwise 0x10 is set when that
				// neighbour's element code is 0x10, 0x20, 0xB0, 0xC0, 0x50, 0xD0, 0x80, 0x90 or
				// 0x70, or IsRelayNP_PN reports it.
				if (cornory >= 7)
				{
					cd = (ladreg[max_width*cornorx+(cornory-7)+1]&0xF0) != 0x10 
					  && (ladreg[max_width*cornorx+(cornory-7)+1]&0xF0) != 0x20 && (ladreg[max_width*cornorx+(cornory-7)+1]&0xF0) != 0xB0
					  && (ladreg[max_width*cornorx+(cornory-7)+1]&0xF0) != 0xC0 && (ladreg[max_width*cornorx+(cornory-7)+1]&0xF0) != 0x50
					  && (ladreg[max_width*cornorx+(cornory-7)+1]&0xF0) != 0xD0 && !IsRelayNP_PN(ladreg, max_width*cornorx+(cornory-7)) 
						&& (ladreg[max_width*cornorx+(cornory-7)+1]&0xF0) != 0x80 
						&& (ladreg[max_width*cornorx+(cornory-7)+1]&0xF0) != 0x90 && (ladreg[max_width*cornorx+(cornory-7)+1] & 0xF0) != 0x70 ?
						  cd : (cd|0x10);
				}
					
				// 0x1 is set when this cell's own code is 0x10, 0x20, 0xB0, 0xC0, 0x30, 0x40,
				// 0x50, 0xD0, 0xE0 or 0x70, or IsRelayNP_PN reports it.
				cd |=(ladreg[max_width*cornorx+cornory+1]&0xF0) != 0x10 && (ladreg[max_width*cornorx+cornory+1]&0xF0) != 0x20 
					&& (ladreg[max_width*cornorx+cornory+1]&0xF0) != 0xB0 && (ladreg[max_width*cornorx+cornory+1]&0xF0) != 0xC0 

					&& (ladreg[max_width*cornorx+cornory+1]&0xF0) != 0x30&& (ladreg[max_width*cornorx+cornory+1]&0xF0) != 0x40
					&& (ladreg[max_width*cornorx+cornory+1]&0xF0) != 0x50 && (ladreg[max_width*cornorx+cornory+1]&0xF0) != 0xD0 
					&& !IsRelayNP_PN(ladreg, max_width*cornorx+cornory) && (ladreg[max_width*cornorx+cornory+1]&0xF0) != 0xE0 
					&& (ladreg[max_width*cornorx+cornory+1] & 0xF0) != 0x70 ? (cd) : (cd|0x1);

				// The old code is cleared first so each case can OR in a fresh one; every
				// combination of the four bits has a case.
				ladreg[max_width*cornorx+cornory+1] &= 0xF0;
				switch(cd)
				{
					case 0 :		ladreg[max_width*cornorx+cornory+1] &= 0xF0;break;
					// An element with no left neighbour and no vertical links gets code 2 only in
					// the first column.
					case 1 :		{if(cornory==0)ladreg[max_width*cornorx+cornory+1] |= 0x02;}break;
					case 0x10 :		ladreg[max_width*cornorx+cornory+1] &= 0xF0;break;
					case 0x10 | 1 :	ladreg[max_width*cornorx+cornory+1] |= 0x02;break;
					case 0x100 :	ladreg[max_width*cornorx+cornory+1] &= 0xF0;break;
					// Each case that includes 0x100 leaves the link bit set. Example: a code-0x10
					// cell at offset 14 whose left neighbour is also 0x10 and which links down to
					// an eligible row gives cd = 0x111, so its low nibble becomes 4.
					case 1	 |	0x100 :		
											ladreg[max_width*cornorx+cornory+1] |= 0x03;
											ladreg[max_width*cornorx+cornory+2] &= 0xEF;
											ladreg[max_width*cornorx+cornory+2] |= 0x10;break;
					case 0x10	 |	0x100 :		
											ladreg[max_width*cornorx+cornory+1] |= 0x05;
											ladreg[max_width*cornorx+cornory+2] &= 0xEF;
											ladreg[max_width*cornorx+cornory+2] |= 0x10;break;
					case 0x10	 |1	|  0x100 :		
											ladreg[max_width*cornorx+cornory+1] |= 0x04;
											ladreg[max_width*cornorx+cornory+2] &= 0xEF;
											ladreg[max_width*cornorx+cornory+2] |= 0x10;break;
					case 0x1000 :	ladreg[max_width*cornorx+cornory+1] |= 0x01;break;
					case 0x1000	 |0x1:ladreg[max_width*cornorx+cornory+1] |= 0x09;break;
					case 0x1000	 |0x10:	ladreg[max_width*cornorx+cornory+1] |= 0x0b;break;
					case 0x1000	 |0x10 |0x1:   ladreg[max_width*cornorx+cornory+1] |= 0x0a;break;
					case 0x1000	 |	0x100 :		
											ladreg[max_width*cornorx+cornory+1]|= 0x01;
											ladreg[max_width*cornorx+cornory+2] &= 0xEF;
											ladreg[max_width*cornorx+cornory+2] |= 0x10;break;
					case 0x1000	 |1	|  0x100 :		
											ladreg[max_width*cornorx+cornory+1]|= 0x06;
											ladreg[max_width*cornorx+cornory+2] &= 0xEF;
											ladreg[max_width*cornorx+cornory+2] |= 0x10;break;
					case 0x1000	 |0x10	|  0x100 :		
											ladreg[max_width*cornorx+cornory+1]|= 0x08;
											ladreg[max_width*cornorx+cornory+2] &= 0xEF;
											ladreg[max_width*cornorx+cornory+2] |= 0x10;break;
					case 0x1000	 |0x10	|1	|  0x100 :		
											ladreg[max_width*cornorx+cornory+1]|= 0x07;
											ladreg[max_width*cornorx+cornory+2] &= 0xEF;
											ladreg[max_width*cornorx+cornory+2] |= 0x10;break;
				}
			}
		}
		
		/******************************************************************************
		扩展为图
		******************************************************************************/
		private void LadExtendPostSet(int x, int y, int maxlength,
			System.Collections.ArrayList LDLinkListReg, TLDLink Source, ref int[] laddata)
		{
			// Assigns new positions to a chain of segments: each segment along the VertLineSeg
			// chain takes the next row x, and each ConnectSeg branch is placed recursively 105
			// columns further right, starting at the row of the segment it hangs from. The first
			// segment's own ConnectSeg is followed only while its PassFg is false.
			if (Source == null)
				return;

			if (Source.ConnectSeg != null)
			{
				if (!Source.ConnectSeg.PassFg)
				{
					LadExtendPostSet(x, y+105, maxlength, LDLinkListReg, Source.ConnectSeg, ref laddata);
				}
			}
					
			do
			{
				Source.nx = x;
				Source.ny = y;
				x++;
				
				if (Source.VertLineSeg == null) 
					break;
				
				Source = Source.VertLineSeg;
					
				if (Source.ConnectSeg != null)
					LadExtendPostSet(x, y+105, maxlength, LDLinkListReg, Source.ConnectSeg, ref laddata);
			}while(Source != null);

		}
		/************************************************************
		填充梯形图的连续网络数据
		*/
		private int FillinContinueData(System.Collections.ArrayList LDLinkListReg, 
			TLDLink Source, byte[] conmem, byte[] ladmem, int maxlength, 
				System.Collections.ArrayList StackList, System.Collections.ArrayList UseList)
		{
			// Copies a segment and everything reachable from it from ladmem into conmem at the
			// positions set on each TLDLink, reading 105 bytes at ox*105+oy and writing them at
			// nx*maxlength+ny. Returns -1 when the whole branch was placed, or the row nx of the
			// first segment whose target area IsSegEmpty reports as occupied, which callers pass
			// back up unchanged.
			int x = -1;

			if (!IsSegEmpty(conmem, maxlength, Source.nx, Source.ny, 105))
			{
				return Source.nx;
			}
			Array.Copy(ladmem, Source.ox*105+Source.oy, conmem, Source.nx*maxlength+Source.ny, 105);

			// A clash found in the ConnectSeg branch stops the walk before the vertical chain is
			// filled.
			if (Source.ConnectSeg != null)
			{
				x = FillinContinueData(LDLinkListReg, Source.ConnectSeg, conmem, ladmem, maxlength, StackList, UseList);
				if (x != -1)
					return x;
			}
		
			if (Source.VertLineSeg != null)
			{
				x = FillinVertData(LDLinkListReg, Source.VertLineSeg, Source.nx, conmem, ladmem, maxlength, StackList, UseList);
			}
			return x;
		}
		
		private void Fillinladmem(int regx, int regy, int max_width, byte RelaySign, byte RelayName, byte[] Devnumber)
		{
			// Writes only while MainData.ladderErrorfg is false; the masks keep the cell's
			// connection nibble and link bit, and RelaySign and RelayName are ORed in beside them.
			// Devnumber must hold at least two bytes.
			if(!MainData.ladderErrorfg)
			{
				plcTask.EncodeData.ladmem[regx*max_width+regy+1] &= 0x0F;			
				plcTask.EncodeData.ladmem[regx*max_width+regy+1] |= RelaySign;

				plcTask.EncodeData.ladmem[regx*max_width+regy+2] &= 0x10;	
				plcTask.EncodeData.ladmem[regx*max_width+regy+2] |= RelayName;
				Array.Copy(Devnumber, 0, plcTask.EncodeData.ladmem, regx*max_width+regy+3, 2);
			}
		}
		
		private int FillinVertData(System.Collections.ArrayList LDLinkListReg, 
			TLDLink Source, int x, byte[] conmem, byte[] ladmem, int maxlength, 
				System.Collections.ArrayList StackList, System.Collections.ArrayList UseList)
		{
			// Places one segment of a vertical chain. When its target area is occupied, the
			// segment is moved to row x+1, its nx is updated for later lookups, and it is copied
			// there. Returns the first clash row reported from a ConnectSeg branch or further down
			// the chain, otherwise -1.
			int tx = -1;
			
			if (!IsSegEmpty(conmem, maxlength, Source.nx, Source.ny, 105))
			{
				Source.nx = x+1;
			}

			Array.Copy(ladmem, Source.ox*105+Source.oy, conmem, Source.nx*maxlength+Source.ny, 105);
			
			if (Source.ConnectSeg != null)
			{
				tx = FillinContinueData(LDLinkListReg, Source.ConnectSeg, conmem, ladmem, maxlength, StackList, UseList);
				if (tx != -1)
					return tx;
			}
		
			if (Source.VertLineSeg != null)
			{
				// The next segment is passed its own planned row, so on a clash it lands one row
				// below that plan.
				tx = FillinVertData(LDLinkListReg, Source.VertLineSeg, Source.VertLineSeg.nx, conmem, ladmem, maxlength, StackList, UseList);
				if (tx != -1)
					return tx;
			}
			
			return -1;
		}
		
		/******************************************************************************
		填充梯形图
		******************************************************************************/
		private void fillinmem(int memx, int memy, int maxline)
		{
			// Writes the element chosen by MainData.ItemType into the cell at row memx, column
			// offset memy of LdbMem, then refreshes connection codes around it; maxline is the
			// last row index.
			byte cornorstore;
			byte linkBit;

			// Item type 8 only sets the cell's down-link bit, and gives an empty cell element code
			// 0x60.
			if (MainData.ItemType == 8)
			{
				LdbMem[memx*105 + memy + 2] &= 239;
				LdbMem[memx*105 + memy + 2] |= 0x10;

				if ((LdbMem[memx*105 + memy + 1]&0xF0) == 0x0)
					LdbMem[memx*105 + memy + 1] |= 0x60;
			}
			else
			{
				// The connection nibble and link bit are saved before the cell is cleared and put
				// back afterwards, so replacing an element keeps its links.
				cornorstore = catchcornor(memx, memy, 105, LdbMem);
				linkBit = (byte)(LdbMem[memx*105 + memy + 2]&0x10);

				// Item types not listed leave the cell as it was, apart from the restored
				// connection bits.
				switch(MainData.ItemType)
				{
					// Each simple element clears its 7-byte cell and sets its element code; codes
					// 0x10, 0x20, 0xB0, 0xC0 and 0x30 also read an operand via basecommand, while
					// 0x50 and 0xD0 carry none.
					case 0: Array.Clear(LdbMem, memx*105 + memy, 7); 
							LdbMem[memx*105 + memy + 1] |=0x10; 		
							basecommand(memx, memy);
							break;
					case 1: Array.Clear(LdbMem, memx*105 + memy, 7); 
							LdbMem[memx*105 + memy + 1] |=0x20; 		
							basecommand(memx, memy);
							break;
					case 2: Array.Clear(LdbMem, memx*105 + memy, 7); 
							LdbMem[memx*105 + memy + 1] |=0xb0; 		
							basecommand(memx, memy);
							break;
					case 3: Array.Clear(LdbMem, memx*105 + memy, 7); 
							LdbMem[memx*105 + memy + 1] |=0xc0;		
							basecommand(memx, memy);
							break;
					// Application instructions clear AppfunLen bytes, covering the opcode cell and
					// its operand cells.
					case 4: Array.Clear(LdbMem, memx*105 + memy, AppfunLen);		
							Specfunmemin(0x40, memx, memy, maxline);
							break;
					case 5: Array.Clear(LdbMem, memx*105 + memy, 7);
							LdbMem[memx*105 + memy + 1] |= 0x30;

                            basecommand(memx, memy);
							break;
					case 7: Array.Clear(LdbMem, memx*105 + memy, 7); 
							LdbMem[memx*105 + memy + 1] |= 0x50;
                            break;
					case 10:Array.Clear(LdbMem, memx*105 + memy, AppfunLen);        
							Specfunmemin(0xe0, memx, memy, maxline);	
							break;

					case 9: Array.Clear(LdbMem, memx*105 + memy, 7); 
							LdbMem[memx*105 + memy + 1] |=0xd0; 

                            break;

					// Types 12 and 13 share element code 0xF0 and differ only in byte 3.
					case 12:
							Array.Clear(LdbMem, memx*105 + memy, 7);
							LdbMem[memx*105 + memy + 1] |= 0xf0;
							LdbMem[memx*105 + memy + 3] = 1;
                            break;

					case 13:
							Array.Clear(LdbMem, memx*105 + memy, 7);
							LdbMem[memx*105 + memy + 1] |= 0xf0;
							LdbMem[memx*105 + memy + 3] = 2;
                            break;
				}
				copycornor(memx, memy, 105, cornorstore, ref LdbMem);
				LdbMem[memx*105 + memy + 2] |=linkBit;

			}
			// Refreshes this cell, then the cells above and below, then the column to the right in
			// the same rows, because ladmemcorstate on one cell reads its left neighbour and
			// rewrites the cell below.
			ladmemcorstate(memx, memy, 105, ref LdbMem, maxline);
			
		if (memx+1 <= maxline)
		{
			if ((LdbMem[(memx+1)*105 + memy + 1]&0xF0) != 0x80 && (LdbMem[(memx+1)*105 + memy + 1]&0xF0) != 0x90)
				ladmemcorstate(memx+1, memy, 105, ref LdbMem, maxline);
		}
			
		if (memx > 0)
		{
			if ((LdbMem[(memx-1)*105 + memy + 1]&0xF0) != 0x80 && (LdbMem[(memx-1)*105 + memy + 1]&0xF0) != 0x90)
				ladmemcorstate(memx-1, memy, 105, ref LdbMem, maxline);
		}
		
		// 98 is the last cell start in a 105-byte row, so memy < 98 means a right neighbour
		// exists; diagonal neighbours there are refreshed only when they hold an element.
		if (memy < 98)
		{
			if ((LdbMem[memx*105 + (memy+7)+1]&0xF0) != 0x80 && (LdbMem[memx*105 + (memy+7)+1]&0xF0) != 0x90)
				ladmemcorstate(memx, memy+7, 105, ref LdbMem, maxline);
			
			if (memx+1 <= maxline)
			{
				if ((LdbMem[(memx+1)*105 + (memy+7)+1]&0xF0) != 0x80 &&
						(LdbMem[(memx+1)*105 + (memy+7)+1]&0xF0) != 0x90 && 
							(LdbMem[(memx+1)*105 + (memy+7)+1]&0xF0) != 0)
					ladmemcorstate(memx+1, memy+7, 105, ref LdbMem, maxline);
			}
			
			if (memx > 0)
			{
				if ((LdbMem[(memx-1)*105 + (memy+7)+1]&0xF0) != 0x80 && 
					(LdbMem[(memx-1)*105 + (memy+7)+1]&0xF0) != 0x90 && 
						(LdbMem[(memx-1)*105 + (memy+7)+1]&0xF0) != 0)
					ladmemcorstate(memx-1, memy+7, 105, ref LdbMem, maxline);
			}
		}

		}

		/*绘制“－－－－－－－－”水平虚线=========================================*/
		private void HlineFillin(int memx, int memy, int maxlength, int length, byte[] regmem, int maxline)
		{
			// Fills length bytes of row memx from memy with code-0x50 cells of connection code 2,
			// keeping the first cell's original connection bits. Example: memy 0 and length 21
			// give cells at 0, 7 and 14.
			byte	cornorstore;

			cornorstore = catchcornor(memx, memy, maxlength, regmem);

			Array.Clear(regmem, memx*maxlength+memy, length);

            for (int i = memy; i < memy + length; i += 7)
            {
                regmem[memx * maxlength + i + 1] |= 0x50;

                regmem[memx * maxlength + i + 1] |= 0x02;
    
					// Each new cell is refreshed as it is written, so the next one already sees a
					// 0x50 left neighbour.
					ladmemcorstate(memx, i, maxlength, ref regmem, maxline);
                
            }

			// The first cell's saved bits replace the code 2 written in the loop, then it is
			// recomputed with its original links.
			copycornor(memx, memy, maxlength, cornorstore, ref regmem);
			ladmemcorstate(memx, memy, maxlength, ref regmem, maxline);
			
			// Rows above and below are refreshed at memy only when their first byte has high
			// nibble 0; that byte is located with a fixed 105-byte row width.
			if (memx > 0)
			{
				if ((regmem[(memx-1)*105]&0xF0) == 0x0)
					ladmemcorstate(memx-1, memy, maxlength, ref regmem, maxline);
			}

			if (memx+1 <= maxline)
			{
				if ((regmem[(memx+1)*105]&0xF0) == 0x0)
					ladmemcorstate(memx+1, memy, maxlength, ref regmem, maxline);
			}
		}

		//基本指令码输入
        private void basecommand(int memx, int memy)
        {
            // Uses token 1 of the split input line as the operand, so MainData.inputline must
            // yield at least two tokens; the device code joins the kept link bit in byte 2, and
            // the low two value bytes go into bytes 3 and 4.
            string[] ans = CommonUtil.StringSplit(MainData.inputline);
            byte[] typedata = TexttoladType(ans[1]);
            LdbMem[105 * memx + memy + 2] &= 0x10;
            LdbMem[105 * memx + memy + 2] |= typedata[0];
            LdbMem[105 * memx + memy + 3] = typedata[1];
            LdbMem[105 * memx + memy + 4] = typedata[2];
        }

        private void Specfunmemin(byte relaytype, int	memx, int memy, int maxline)
		{
			// Writes an application instruction: the opcode cell gets relaytype as its whole byte
			// 1, clearing the connection nibble until fillinmem restores it, and the opcode read
			// from the first two bytes of MainData.CodeData goes into bytes 3 and 4. Operand
			// tokens 1, 2 and onward then fill the following cells until AppfunLen bytes are used.
			Uunion2 U2;
			U2 = new Uunion2();
			string[] ans = CommonUtil.StringSplit(MainData.inputline);
			int i;
			int j = 0;

			U2.chnum =new byte[2];
			int OpCode =BitConverter.ToInt16(MainData.CodeData, 0);

			// An opcode of -1 stops here, leaving the area fillinmem already cleared.
			if(OpCode == -1)
				return;
		
			LdbMem[memx*105 + memy + 1] = relaytype;
			if(MainData.ItemType == 4)
			{
				U2.intnum[0] = (ushort)OpCode;
			}
			else if(MainData.ItemType == 10)
			{
				U2.intnum[0] = (ushort)OpCode;
			}

			Array.Copy(U2.chnum, 0, LdbMem, memx*105 + memy + 3, 2);
			
			memy += 7;
			i = 7;

			// Bit 0x10 of the command width marks double-word commands, whose operands take two
			// cells.
			byte cmdWide = CodeTransfer.Dll_GetCmdWideFromCmdIndex(MainData.CmdIndex);
			bool byDWord = ((cmdWide & 0x10) == 0x10);

			while(i < AppfunLen)
			{
				j++;
				Spectokenmemin(OpCode, ans[j], memx, memy);
				int devLen = 7;
				
				// RSVP and WSVP operands 1 and 2, and DCNT operand 1, stay one cell wide even in
				// double-word commands. Example: three two-cell operands are written at memy+7,
				// +21 and +35.
				if (MainData.CmdIndex == (int)TCmdSet.RSVP && (j == 1 || j == 2) || 
					MainData.CmdIndex == (int)TCmdSet.WSVP && (j == 1 || j == 2))
				{ }
				else
				{
					if (MainData.CmdIndex == (int)TCmdSet.DCNT && j == 1)
					{

					}
					else
					{
						if (byDWord)
						{
							devLen = 14;
						}
					}
				}
				memy += devLen;
				i += devLen;
			}
			// For item type 10, the cell just past the last operand is refreshed.
			if (MainData.ItemType == 10)
				ladmemcorstate(memx, memy, 105, ref LdbMem, maxline);
		}

		public byte[] TexttoladType(string Str)
		{
			// Builds a 9-byte operand descriptor: Data[0] the device or constant kind, Data[1..4]
			// the value, Data[5] flags (0x40 with V, 0x80 with Z, 0x20 for a plain number),
			// Data[6] the index register number and Data[7] the Kn value. The first parser below
			// that accepts the string decides the result.
			byte[]	Data=new byte[9];			
			int iValue=0;
			float iFValue=0;

			// 32-bit integer constants get kind 4 and float constants kind 3, with their four
			// bytes in BitConverter order.
			if (CodeTransfer.Dll_CheckDeviceToken_K32U(Str, out iValue))
			{
				Data[0] = 4;
				Array.Copy(BitConverter.GetBytes(iValue), 0, Data, 1, 4);
		
				return	Data;
			}
			if(CodeTransfer.Dll_CheckDeviceToken_K32(Str, out iValue))
			{
				Data[0] = 4;
				Array.Copy(BitConverter.GetBytes(iValue), 0, Data, 1, 4);
		
				return	Data;
			}
			if(CodeTransfer.Dll_CheckDeviceToken_F(Str, out iFValue))
			{
				Data[0] = 3;
				Array.Copy(BitConverter.GetBytes(iFValue), 0, Data, 1, 4);

				return	Data;
			}

			LadderForm.TOKEN_IFNO info;

			if (GetTokenInfo(Str, out info))
			{
				Data[0] = info.nDevName;
				Array.Copy(BitConverter.GetBytes(info.nDevNo), 0, Data, 1, 4);

				if (info.bEnableV)
				{
					Data[5] |= 0x40;
					Data[6] = info.nVZ;
				}
				else if (info.bEnableZ)
				{
					Data[5] |= 0x80;
					Data[6] = info.nVZ;
				}

				if (info.nKn != 0)
				{
					Data[7] = info.nKn;
				}
			}
			else
			{
				// A plain decimal number from 0 to 65535 is stored as two bytes with flag 0x20;
				// text that fails to convert leaves all nine bytes zero.
				try
				{
					ushort intnum = Convert.ToUInt16(Str);
					Data[5] |= 0x20;
					Array.Copy(BitConverter.GetBytes(intnum), 0, Data, 1, 2);
				}
				catch { }
			}
			return	Data;
		}

		private void Spectokenmemin(int OpCode, string para, int memx, int memy)
		{
			// Fills one operand cell from a token: byte 1 becomes element code 0x80 with the Kn
			// value in its low nibble, byte 2 gets the device kind ORed in, and byte 0 gets the V,
			// Z or plain-number flag, plus 0x08 when the opcode's command is 0x7F.
			int opCmd = CodeTransfer.Dll_GetOPCmdFromCode(OpCode);
			
			byte[] Data = TexttoladType(para);

			LdbMem[105*memx + memy + 1] = Data[7];
			LdbMem[105*memx + memy + 2] |= Data[0];

			if ((Data[5]&0x40) == 0x40)
			{
				LdbMem[105*memx + memy ] |= 0x40;
				LdbMem[105*memx + memy + 5] = Data[6];
			}
			else if ((Data[5]&0x80) == 0x80)
			{
				LdbMem[105*memx + memy ] |= 0x80;
				LdbMem[105*memx + memy + 5] = Data[6];
			}
			else if ((Data[5]&0x20) == 0x20)
			{
				LdbMem[105*memx + memy ] |= 0x20;
			}	

			// Kn values above 15 lose their upper bits here.
			LdbMem[105*memx + memy + 1] &= 0x0f;
			LdbMem[105*memx + memy + 1] += 0x80;
			
			if(opCmd == 0x7F){
				LdbMem[105*memx + memy ] |= 0x08;
			}

			byte iCmdInfo = CodeTransfer.Dll_GetCmdWideFromCmdIndex(MainData.CmdIndex);
            byte relayName;
			// Double-word commands also give the following cell code 0x90, keeping its connection
			// nibble; for kinds 4 and 3, value bytes 1 and 2 go into this cell and bytes 3 and 4
			// into the next. Example: 0x00012345 on a little-endian machine puts 45 23 here and 01
			// 00 in the next cell.
			if ((iCmdInfo &0x10) == 0x10)
            {
                LdbMem[105 * memx + memy + 7 + 1] &= 0x0f;
                LdbMem[105 * memx + memy + 7 + 1] |= 0x90;

                // Masking with 239 drops the link bit so only the device kind is compared.
                relayName = (byte)(LdbMem[memx * 105 + memy + 2] & 239);
                if (relayName == 4 || relayName == 3)
                {
                    Array.Copy(Data, 1, LdbMem, 105 * memx + memy + 3, 2);
                    Array.Copy(Data, 3, LdbMem, 105 * memx + memy + 7 + 3, 2);
                }
                
            }

            int iType = LdbMem[memx * 105 + memy + 2] & 239;
            // Byte 6 is set to 1 for kind-4 operands of signed commands.
            if (iType == 4 && Lad_IsSignedCmd(opCmd))
            {
                LdbMem[105 * memx + memy + 6] = 0;
                LdbMem[105 * memx + memy + 6] |= 0x01;
            }
            // Apart from kind 3, the remaining cases store only the low two value bytes; kind 3
            // values are stored only in the double-word branch.
            if (((iCmdInfo & 0x10) != 0x10 || iType != 4) && iType != 3)
            {
                Array.Copy(Data, 1, LdbMem, 105 * memx + memy + 3, 2);
            }
        }

        private void LadExtendPostOrg( System.Collections.ArrayList LDLinkListReg, 
            TLDLink Root, ref int[] laddata, byte[] conmem, byte[] ladmem, int maxlength)
		{
			// Lays out the whole network from Root at row 0, then maps the old position in
			// laddata[0] (row) and laddata[1] (column) to laddata[2] and laddata[3] through the
			// segment whose 105-column span holds that column. If several segments match, the last
			// in LDLinkListReg wins, and the clash row from FillinVertData is not used.
			System.Collections.ArrayList StackList = new System.Collections.ArrayList();
			System.Collections.ArrayList UseList = new System.Collections.ArrayList();

			FillinVertData(LDLinkListReg, Root, 0, conmem, ladmem, maxlength, StackList, UseList);
		
			TLDLink tmpLDLink;
			for (int j = 0; j < LDLinkListReg.Count; j++)
			{
				tmpLDLink = (TLDLink)LDLinkListReg[j];
				// Example: old row 2, column 14 in a segment with ox 2 and oy 0 that moved to nx 3
				// and ny 105 maps to row 3, column 105 + 14 = 119.
				if (laddata[0] == tmpLDLink.ox && laddata[1] >= tmpLDLink.oy && laddata[1] < tmpLDLink.oy + 105)
				{
					laddata[2] = tmpLDLink.nx;
					laddata[3] = tmpLDLink.ny + laddata[1];
				}
			}
		}

		public int OutPutPosition(int i,int maxlen,byte[] ladreg)
		{
			// Returns the column offset of the first cell in row i with element code 0x30 or 0x40;
			// when none is found, the loop ends at the first multiple of 7 not below maxlen, which
			// is 105 for a full row.
			int j = 0;
			for( j = 0; j < maxlen; j += 7)
			{
					if((ladreg[i*maxlen+j+1] & 0x0f0) == 0x40||
						(ladreg[i*maxlen+j+1] & 0x0f0) == 0x30)
						break;
			}
			return j;
		}

		public byte catchcornor(int corx, int cory, int maxlength, byte[] ladreg) 
		{
			// Packs the connection nibble of byte 1 and the link bit of byte 2 into one byte;
			// copycornor writes the same bits back. Example: byte 1 0x54 and byte 2 0x13 give
			// 0x14.
			byte cd = (byte)(ladreg[corx*maxlength+cory+1]&0xF);
			cd |= (byte)(ladreg[corx*maxlength+cory+2]&0x10);
			return cd;
		}

		private void copycornor(int corx, int cory, int maxlength, byte cornorstore, ref byte[] ladreg)
		{
			ladreg[corx*maxlength+cory+1]&= 0xF0;
			ladreg[corx*maxlength+cory+2]&= 0xEF;

			ladreg[corx*maxlength+cory+1]|=(byte)(cornorstore & 0x0F);
			ladreg[corx*maxlength+cory+2]|=(byte)(cornorstore & 0x10);
		}
		
		
		public void cornormodify(int max_width, int max_height, ref byte[] ladreg)
		{
			// Recomputes connection codes over rows 0 to max_height inclusive. In each row, cells
			// are refreshed left to right up to and including the first 0x30 or 0x40 cell; setting
			// j to max_width ends the row there, so later cells are not touched.
			for (int i = 0; i <= max_height; i++)
			{
				for (int j = 0; j < max_width; j += 7)
				{
					if ((ladreg[i*max_width+j+1]&0xF0) == 0x30 ||
							(ladreg[i*max_width+j+1]&0xF0) == 0x40)
					{
						ladmemcorstate(i, j, max_width, ref ladreg, max_height);
						j = max_width;
					}

					// In column 0 of a row whose first byte lacks high nibble 0x10, codes are
					// forced instead of computed: code 1 is cleared, any element or any code other
					// than 0 and 2 becomes 2, and the link bit is cleared.
					if(j == 0 && (ladreg[i*max_width]&0xF0) != 0x10)
					{
						if((ladreg[i*max_width+j+1]&0x0F) == 0x1)
						{
							ladreg[i*max_width+j+1]&= 0xF0;
						}	
						if((ladreg[i*max_width+j+1]&0x0F) != 0x0 && (ladreg[i*max_width+j+1]&0x0F) != 0x2
							|| (ladreg[i*max_width+j+1]&0xF0) != 0x0)
						{
							ladreg[i*max_width+j+1]&= 0xF0;
							ladreg[i*max_width+j+1]|= 0x2;
						}
						if((ladreg[i*max_width+j+2]&0x10) == 0x10)
						{
							ladreg[i*max_width+j+2]&= 0xEF;
						}
					}
					else
					{
						if (j < max_width)
							ladmemcorstate(i, j, max_width, ref ladreg, max_height);
					}
				}
			}

		}
    }
}
