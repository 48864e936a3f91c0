/*
 * A print document that hands the drawing work to a LadderForm: the start of printing calls its
 * InitPrint, and each page passes it the page area left inside the margins. The LadderForm
 * property must be set before printing begins.
 */
using System.Drawing.Printing;

namespace WindowsApplication1
{
    public class LadderPrint : PrintDocument
    {
        protected LadderForm LDB;
        // デフォルト設定
        public LadderPrint()
        {
        }
        public LadderForm LadderForm
        {
            get
            {
                return LDB;
            }
            set
            {
                LDB = value;
            }
        }
        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            LadderForm.InitPrint();
        }
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);

            // マージン等を反映した印刷エリア作成
            int x = DefaultPageSettings.Margins.Left;
            int y = DefaultPageSettings.Margins.Top;
            // Height and width are the paper size minus the margins, with 50 added to the width;
            // for example, 850 by 1100 paper with margins of 100 gives w 700 and h 900.
            int h = DefaultPageSettings.PaperSize.Height - DefaultPageSettings.Margins.Top - DefaultPageSettings.Margins.Bottom;
            int w = DefaultPageSettings.PaperSize.Width - DefaultPageSettings.Margins.Left - DefaultPageSettings.Margins.Right + 50;

            // In landscape the two are swapped, so the example becomes w 900 and h 700, while x
            // and y stay at the left and top margins.
            if (DefaultPageSettings.Landscape)
            {
                int tmp_h, tmp_w;
                tmp_h = h;
                tmp_w = w;
                h = tmp_w;
                w = tmp_h;
            }
            System.Drawing.Rectangle RectPrintingArea = new System.Drawing.Rectangle(x, y, w, h);
            LDB.LadderDraw2Printer(e, RectPrintingArea);
        }
    }
}
