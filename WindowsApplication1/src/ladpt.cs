/*
 * Holds a block's upper-right and lower-left grid coordinates and its ladbknum value.
 */
using System;

namespace WindowsApplication1
{
    class ladpt
    {
        public ladpt()
        {
        }

        public Int32 UR_x;
        public Int32 UR_y;      //右上坐标
        public Int32 DL_x;
        public Int32 DL_y;      //左下坐标
        public Int32 ladbknum;
	}
}
