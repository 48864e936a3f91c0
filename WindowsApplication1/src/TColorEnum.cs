/*
 * Lists eleven color slots with values 0 through 10 in declaration order, starting at Clr_Ladder.
 */
namespace WindowsApplication1
{
    enum TColorEnum
    {
        Clr_Ladder = 0,
        Clr_LadderText,
        Clr_LadderSymbol,
        Clr_LadderCursor,
        Clr_LadderMonitor,
        Clr_DevCmt,
        Clr_Smt,
        Clr_OutCmt,
        Clr_ValShow,
        Clr_NCSpecialDev,
        Clr_PLCSpecialDev
    }
}
