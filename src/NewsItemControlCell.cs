/*
 * A cell for a cell-based control that shows a bold caption line, with an optional icon, above a
 * word-wrapped body text. OnLayout measures both parts and stores their rectangles relative to the
 * cell's own origin, then sets the cell's Width and Height. OnPaintCellInner shifts those
 * rectangles by the cell's Bounds before drawing, so layout must run before any paint. The bold
 * caption font is built on the first layout from the control's font and kept from then on. Any
 * state other than Normal switches the text to the control's hyperlink colour.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.StartPageKit
{
    public class NewsItemControlCell : ControlCell
    {
        string mBodyText;
        public string BodyText
        {
            get { return mBodyText; }
            set { mBodyText = value; }
        }

        Color mCaptionForeColor = Color.DarkSlateGray;
        public Color CaptionForeColor
        {
            get { return mCaptionForeColor; }
            set { mCaptionForeColor = value; }
        }

        /// <summary>
        /// Created once, on the first OnLayout, as a bold copy of the control's font; it is not
        /// rebuilt if the control's font changes later.
        /// </summary>
        Font mCaptionFont = null;
        /// <summary>
        /// Both rectangles are relative to the cell; painting adds Bounds.X and Bounds.Y to place
        /// them in control coordinates.
        /// </summary>
        Rectangle mBodyBounds;
        Rectangle mCaptionBounds;

        public NewsItemControlCell()
        {
            CellStyle = CellStyle.Header;
            Cursor = Cursors.Hand;
        }

        public override void OnLayout(CellLayoutEventArgs e)
        {
            CellBasedControl ctl = e.Control;

            if (mCaptionFont == null)
                mCaptionFont = new Font(ctl.Font, FontStyle.Bold);

            int cellWidth = ctl.CellsRectangle.Width;

            // The caption row is the caption font height plus top and bottom padding, raised to
            // the icon width when icons are on. Example: font height 13 and padding 5/5 give 23,
            // and a 32-pixel icon raises it to 32.
            int height = mCaptionFont.Height;
            Padding pad = GetPadding(ctl);
            height += pad.Top;
            height += pad.Bottom;

            if (EnableIcon && ctl.EnableCellIcons)
                height = Math.Max(height, this.IconWidth);

            // -- caption bounds
            mCaptionBounds = new Rectangle();
            mCaptionBounds.Height = height;
            mCaptionBounds.X = pad.Left;
            mCaptionBounds.Y = pad.Top;
            mCaptionBounds.Width = ctl.CellsRectangle.Width - (pad.Left + pad.Right);


            // The body is measured with word wrap at 30 pixels narrower than the caption. Example:
            // a 300-pixel caption wraps the body at 270.
            Size sz = new Size(mCaptionBounds.Width - 30, 400);
            
            TextFormatFlags tff = TextFormatFlags.WordBreak;
            Size textSize = 
                TextRenderer.MeasureText(
                BodyText, ctl.Font, sz, tff);


            // The cell height is the caption row plus the measured body height plus a 4-pixel gap.
            // Example: 23 + 30 + 4 = 57.
            int padding = 4;
            height += textSize.Height;
            height += padding;

            // -- body bounds
            mBodyBounds = new Rectangle();
            mBodyBounds.Height = textSize.Height;
            mBodyBounds.X = pad.Left;
            // The body starts 4 pixels below the caption row's bottom, which is pad.Top plus the
            // caption height.
            mBodyBounds.Y = mCaptionBounds.Bottom + padding;
            mBodyBounds.Width = mCaptionBounds.Width; 
            
            Width = cellWidth;
            Height = height;
        }
        public override void OnPaintCellInner(CellPaintEventArgs e)
        {
            Graphics graph = e.ControlEventArgs.Graphics;
            graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            CellBasedControl ctl = e.Control;
            StringFormat sf = ctl.StringFormat;

            Font font = e.Control.Font;
            // The cell's own ForeColor wins, the control's is the fallback when it is empty, and
            // any non-Normal state overrides both with the hyperlink colour.
            Color color = this.ForeColor;
            if (color.IsEmpty)
                color = e.Control.ForeColor;
            if (State != CellState.Normal)
                color = e.Control.HyperlinkForeColor;

            Rectangle textBounds = mCaptionBounds;
            textBounds.X += Bounds.X;
            textBounds.Y += Bounds.Y;

            //
            // -- icon
            //
            Image image = Image;
            if (State == CellState.Hot && HotImage != null)
                image = HotImage;

            if (image != null)
            {
                // Centres the image vertically in the caption row, then draws it one pixel lower.
                int imageY = textBounds.Y + (mCaptionBounds.Height / 2 - image.Height / 2);

                using (ImageAttributes ia = new ImageAttributes())
                {
                    ia.SetColorKey(Color.Lime, Color.Lime); // treat lime as transparent

                    Rectangle dstRect = new Rectangle(textBounds.X, imageY + 1, image.Width, image.Height);

                    graph.DrawImage(image,
                                                dstRect,
                                                0, 0,	// srcx, srcy,
                                                image.Width, image.Height,	// srcwidth, srcheight
                                                GraphicsUnit.Pixel,
                                                ia);
                }

                // Moves the caption text right of the icon and narrows it by the same amount so
                // its right edge stays put.
                textBounds.X += image.Width; // icon width
                textBounds.X += 5;   // indent
                textBounds.Width -= image.Width;
                textBounds.Width -= 5;
            }

            //
            // -- caption
            //
            textBounds.Y = Bounds.Y + (mCaptionBounds.Height / 2 - ctl.Font.Height / 2);
            // The caption is re-centred on the control font's height inside the caption row. In
            // Normal state it uses CaptionForeColor; otherwise it shares the state colour.
            Color captionColor = mCaptionForeColor;
            if (this.State != CellState.Normal)
                captionColor = color;
            using (Brush foreBrush = new SolidBrush(captionColor))
            {
                graph.DrawString(Text, mCaptionFont, foreBrush, textBounds, sf);
            }


            //
            // -- text
            //

            textBounds = mBodyBounds;
            textBounds.X += Bounds.X;
            textBounds.Y += Bounds.Y;
          

            // Works on a clone so that adding NoClip does not alter the shared GenericDefault
            // instance. NoClip lets body text draw past its measured height.
            using (StringFormat sf2 = StringFormat.GenericDefault.Clone() as StringFormat)
            {
                sf2.FormatFlags = StringFormatFlags.NoClip | sf2.FormatFlags;

                using (Brush foreBrush = new SolidBrush(color))
                {
                    graph.DrawString(BodyText, font, foreBrush, textBounds, sf2);
                }            
            }
        }
    }
}
