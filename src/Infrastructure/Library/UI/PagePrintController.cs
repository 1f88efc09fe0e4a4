using System.Drawing;
using System.Drawing.Printing;

namespace TALMEBEX.Infrastructure.Library.UI
{
    /// <summary>
    /// Prints to the printer like the standard controller, but has each page drawn on a bitmap
    /// first (one pixel per 1/100 inch, the printer's display unit) and prints that bitmap. Mono's
    /// printer graphics place text in points and clip it in 1/100 inch, so text drawn in a layout
    /// rectangle is lost; on a bitmap it is drawn as on a preview.
    /// </summary>
    public class PagePrintController : PrintController
    {
        #region Fields

        private readonly StandardPrintController _printer = new StandardPrintController();
        private Graphics _printerGraphics;
        private Bitmap _page;
        private Graphics _pageGraphics;

        #endregion

        #region Methods

        /// <summary>
        /// Starts the print job on the printer.
        /// </summary>
        public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
        {
            this._printer.OnStartPrint(document, e);
        }

        /// <summary>
        /// Starts the printer's page and returns the graphics of a blank page bitmap to draw on.
        /// </summary>
        public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
        {
            this._printerGraphics = this._printer.OnStartPage(document, e);
            this._page = new Bitmap(e.PageBounds.Width, e.PageBounds.Height);
            this._page.SetResolution(100, 100);
            this._pageGraphics = Graphics.FromImage(this._page);
            this._pageGraphics.Clear(Color.White);
            return this._pageGraphics;
        }

        /// <summary>
        /// Prints the drawn page bitmap over the printer's page and ends the page.
        /// </summary>
        public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
        {
            this._printerGraphics.DrawImage(this._page, e.PageBounds);
            this._printer.OnEndPage(document, e);
            this._pageGraphics.Dispose();
            this._page.Dispose();
        }

        /// <summary>
        /// Ends the print job: the printer receives it.
        /// </summary>
        public override void OnEndPrint(PrintDocument document, PrintEventArgs e)
        {
            this._printer.OnEndPrint(document, e);
        }

        #endregion
    }
}
