/*
 * A cell-based control drawn as a rounded panel: a shadow, a body fill, a gradient caption bar
 * with the control's text, two caption border lines, a footer divider and footer, and finally an
 * outline, with the cells painted on top by the base class. OnLayout computes mInnerBounds, the
 * control's area inset for margin and shadow. From it and the padding, caption, footer and a
 * 15-pixel margin, it derives CellsRectangle. It then stacks the cells vertically, resizes the
 * control to fit them within its minimum and maximum size, and recomputes mInnerBounds for the new
 * height. Painting refreshes mCaptionBounds, which the caption colour setters invalidate. The
 * caption gradient colours depend on Branding, checked once at construction.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.StartPageKit
{
    public class RoundCornerCellControl : CellBasedControl
    {
        public Color BodyColor
        {
            // Changing the body colour repaints the whole control.
            get { return mBodyColor; }
            set { mBodyColor = value; Invalidate(); }
        }

        public Color CaptionColorEnd
        {
            get { return mCaptionColorEnd; }
            // Only the caption area is repainted, using the rectangle stored by the last caption
            // paint.
            set { mCaptionColorEnd = value; Invalidate(mCaptionBounds); }
        }

        public Color CaptionColorStart
        {
            get { return mCaptionColorStart; }
            set { mCaptionColorStart = value; Invalidate(mCaptionBounds); }
        }

        /// <summary>
        /// The vertical gap OnLayout adds after every cell; setting it does not trigger a new
        /// layout.
        /// </summary>
        int mCellSpacing = 3;
        public int CellSpacing
        {
            get { return mCellSpacing; }
            set { mCellSpacing = value; }
        }
        
        private Color mBodyColor = Color.FromArgb(230, 229, 234);
        private Color mBorderColor = Color.FromArgb(140, 140, 144);
        private Color mCaptionBorderBottom = Color.White;
        private Color mCaptionBorderTop = Color.FromArgb(0x6B, 0x6B, 0x75);
        private Color mCaptionColorEnd = Color.FromArgb(0xAD, 0xC2, 0x28);
        private Color mCaptionColorStart = Color.FromArgb(0xBF, 0xD6, 0x2F);
        private Color mCaptionForeColor = Color.Black;
        /// <summary>
        /// The height of the caption band in pixels; OnLayout also moves the cells down by this
        /// amount.
        /// </summary>
        private int mCaptionHeight = 24;
        /// <summary>
        /// The corner size for the Bézier-cornered paths in DrawBackground, DrawCaption and
        /// DrawFooter; the rounded helpers use a fixed 5 instead.
        /// </summary>
        private int mCornerWidth = 21;
        private Color mFooterDividerColorEnd = Color.FromArgb(0xD9, 0xD9, 0xDC);
        private Color mFooterDividerColorStart = Color.FromArgb(230, 229, 234);
        private int mFooterDividerHeight = 7;
        private int mFooterHeight = 14;
        private Color mFooterColor = Color.FromArgb(0xF0, 0xEF, 0xF4);
        /// <summary>
        /// Subtracted from the inner width and height so the shadow, drawn up to 2 pixels right and
        /// down, stays inside the control.
        /// </summary>
        private int mShadowHeight = 2;
        private Color mShadowColor1 = Color.FromArgb(0x73, 0x73, 0x76);
        private Color mShadowColor2 = Color.FromArgb(0x8C, 0x8C, 0x90);
        private Font mCaptionFont;
        private Rectangle mCaptionBounds;
        private Rectangle mInnerBounds;
        private Rectangle mTextBounds;

        public RoundCornerCellControl()
        {
            SuspendLayout();

            // These brands get their own caption gradient; all others keep the field defaults.
            if (Branding.Name == Brand.Evvivia || Branding.Name == Brand.MelbeZa || Branding.Name == Brand.DrameLia || Branding.Name == Brand.Jalroro) {
                mCaptionColorStart = System.Drawing.Color.FromArgb(110, 207, 229);
                mCaptionColorEnd = System.Drawing.Color.FromArgb(16, 181, 233);
            } else if (Branding.Name == Brand.Brilatia || Branding.Name == Brand.Meltelin || Branding.Name == Brand.BIT || Branding.Name == Brand.Rentaria || Branding.Name == Brand.QuaveTro) {
                mCaptionColorEnd = System.Drawing.Color.FromArgb(255, 133, 0);
                mCaptionColorStart = System.Drawing.Color.FromArgb(255, 177, 100);
            }

            CellMinImageSize = new Size(20, 16);

            EnableMultiSelection = false;
            this.DoubleBuffered = true;
            // Lets the control take a transparent BackColor.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            mCaptionFont = new Font("Verdana", 8.5f, FontStyle.Bold);
            // Replaces the inherited font with a new regular Verdana; Dispose later disposes this
            // alongside the caption font.
            this.Font = new Font("Verdana", 8.5f, FontStyle.Regular);

            this.Text = StringResources.Get(10, "This is a test");

            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Disposes whatever font the Font property holds at that point, including one assigned
            // from outside.
            if (disposing)
            {
                mCaptionFont.Dispose();
                Font.Dispose();
            }
        }

        /// <summary>
        /// Left empty because OnLayout sets CellsRectangle itself.
        /// </summary>
        protected override void ComputeCellsRectangle() { }

        /// <summary>
        /// Builds a closed outline from four straight edges and four corners, then fills it and
        /// strokes it, skipping either step when its colour is Color.Empty. Each corner is a Bézier
        /// with both control points on the box corner. The whole shape is shifted right and down by
        /// dx. Example: inner bounds (2,2,100,60) and corner 21 give a top edge from x 23 to 81,
        /// then a curve to (102,23).
        /// </summary>
        protected void DrawBackground(Graphics g, Color bodyColor, Color borderColor, int dx)
        {
            Rectangle innerBounds = mInnerBounds;
            int cornerWidth = mCornerWidth;

            innerBounds.X += dx;
            innerBounds.Y += dx;

            // Draw border

            Point controlPoint = new Point();

            Point from = new Point();
            Point to = new Point();

            to.X = innerBounds.X + cornerWidth;
            to.Y = innerBounds.Y;

            GraphicsPath border = new GraphicsPath();

            from = to;
            to.X = innerBounds.X + innerBounds.Width - cornerWidth;
            border.AddLine(from, to);

            from = to;
            to.X = innerBounds.X + innerBounds.Width;
            to.Y = innerBounds.Y + cornerWidth;

            controlPoint.X = innerBounds.X + innerBounds.Width;
            controlPoint.Y = innerBounds.Y;
            border.AddBezier(from, controlPoint, controlPoint, to);

            from = to;
            to.Y = innerBounds.Y + innerBounds.Height - cornerWidth;
            border.AddLine(from, to);

            from = to;
            to.X = innerBounds.X + innerBounds.Width - cornerWidth;
            to.Y = innerBounds.Y + innerBounds.Height;

            controlPoint.X = innerBounds.X + innerBounds.Width;
            controlPoint.Y = innerBounds.Y + innerBounds.Height;
            border.AddBezier(from, controlPoint, controlPoint, to);

            from = to;
            to.X = innerBounds.X + cornerWidth;
            border.AddLine(from, to);

            from = to;
            to.X = innerBounds.X;
            to.Y = innerBounds.Y + innerBounds.Height - cornerWidth;

            controlPoint.X = innerBounds.X;
            controlPoint.Y = innerBounds.Y + innerBounds.Height;
            border.AddBezier(from, controlPoint, controlPoint, to);

            from = to;
            to.Y = innerBounds.Y + cornerWidth;
            border.AddLine(from, to);

            from = to;
            to.X = innerBounds.X + cornerWidth;
            to.Y = innerBounds.Y;

            controlPoint.X = innerBounds.X;
            controlPoint.Y = innerBounds.Y;
            // The last curve ends at the path's first point, so the outline closes without
            // CloseFigure.
            border.AddBezier(from, controlPoint, controlPoint, to);

            if (bodyColor != Color.Empty)
            {
                using (Brush brush = new SolidBrush(bodyColor))
                {
                    g.FillPath(brush, border);
                }
            }

            if (borderColor != Color.Empty)
            {
                using (Pen pen = new Pen(borderColor))
                {
                    g.DrawPath(pen, border);
                }
            }
            border.Dispose();
        }
        /// <summary>
        /// Draws a caption band with rounded top corners and a square bottom, filled with a
        /// vertical gradient, then its text. Also updates mCaptionBounds and mTextBounds as a side
        /// effect.
        /// </summary>
        protected void DrawCaption(Graphics g)
        {
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            Rectangle innerBounds = mInnerBounds;
            int cornerWidth = mCornerWidth;

            innerBounds.Height = mCaptionHeight;

            mCaptionBounds = innerBounds;

            int lpad = 10;
            mTextBounds = innerBounds;
            mTextBounds.X += lpad;
            mTextBounds.Width -= lpad + lpad;
            // The text box height comes from the regular Font, though the text is drawn in the
            // bold caption font. Example: caption 24 and font height 14 put the text at inner Y +
            // 12 - 7 = Y + 5.
            mTextBounds.Height = this.Font.Height;
            mTextBounds.Y = innerBounds.Y +
                (mCaptionHeight / 2 - mTextBounds.Height / 2);


            Point from;
            Point to;
            Point controlPoint = new Point();

            from = new Point();
            to = new Point();

            to.X = innerBounds.X + cornerWidth;
            to.Y = innerBounds.Y;

            GraphicsPath captionPath = new GraphicsPath();

            from = to;
            to.X = innerBounds.X + innerBounds.Width - cornerWidth;
            captionPath.AddLine(from, to);

            from = to;
            to.X = innerBounds.X + innerBounds.Width;
            to.Y = innerBounds.Y + cornerWidth;

            controlPoint.X = innerBounds.X + innerBounds.Width;
            controlPoint.Y = innerBounds.Y;
            captionPath.AddBezier(from, controlPoint, controlPoint, to);

            from = to;
            to.Y = innerBounds.Y + innerBounds.Height;  //-- straight down
            captionPath.AddLine(from, to);

            from = to;
            to.X = innerBounds.X;         // -- straight left
            captionPath.AddLine(from, to);

            from = to;
            to.Y = innerBounds.Y + cornerWidth;   // -- straight up
            captionPath.AddLine(from, to);

            from = to;
            to.X = innerBounds.X + cornerWidth;
            to.Y = innerBounds.Y;

            controlPoint.X = innerBounds.X;
            controlPoint.Y = innerBounds.Y;
            captionPath.AddBezier(from, controlPoint, controlPoint, to);



            //
            // Fill the path with a linear gradient
            // Note: we use the caption height rather than the border bounds height,
            // because otherwise the top will be lighter than it should be.
            //
            LinearGradientMode mode = LinearGradientMode.Vertical;

            using(Brush brush = new LinearGradientBrush(
                innerBounds, mCaptionColorStart, mCaptionColorEnd, mode))
            {
                g.FillPath(brush, captionPath);
            }

            // Draw the text caption last so it is on top
            using (Brush brush = new SolidBrush(mCaptionForeColor))
            {
                g.DrawString(Text, mCaptionFont, brush, mTextBounds, StringFormat);
            }

        }
        /// <summary>
        /// Fills a footer band at the bottom of the inner bounds, with a square top edge and
        /// Bézier-rounded bottom corners, in the footer colour.
        /// </summary>
        protected void DrawFooter(Graphics g)
        {
            Rectangle innerBounds = mInnerBounds;
            int cornerWidth = mCornerWidth;

            innerBounds.Height = mFooterHeight;
            // With a height of 14, the band runs from inner Bottom - 14 to Bottom.
            innerBounds.Y = mInnerBounds.Bottom - mFooterHeight;

            Point from;      // start
            Point to;        // end
            Point controlPoint = new Point();

            from = new Point();
            to = new Point();

            from.X = innerBounds.X;
            from.Y = innerBounds.Y;

            to = from;
            to.X = innerBounds.Right;
            GraphicsPath footerPath = new GraphicsPath();
            footerPath.AddLine(from, to);

            from = to;
            to.Y = innerBounds.Bottom - cornerWidth;
            footerPath.AddLine(from, to);

            from = to;
            to.X = innerBounds.Right - cornerWidth;
            to.Y = innerBounds.Bottom;

            controlPoint.X = innerBounds.Right;
            controlPoint.Y = innerBounds.Bottom;
            footerPath.AddBezier(from, controlPoint, controlPoint, to);

            // Continue
            from = to;
            to.X = innerBounds.X + cornerWidth;
            footerPath.AddLine(from, to);

            // Final curve
            from = to;
            to.X = innerBounds.X;
            to.Y = innerBounds.Bottom - cornerWidth;

            controlPoint.X = innerBounds.X;
            controlPoint.Y = innerBounds.Bottom;

            footerPath.AddBezier(from, controlPoint, controlPoint, to);

            // Final span
            from = to;
            to.Y = innerBounds.Y;
            footerPath.AddLine(from, to);

            using (Brush brush = new SolidBrush(mFooterColor))
            {
                g.FillPath(brush, footerPath);

            }
            footerPath.Dispose();
        }
        /// <summary>
        /// Paints the outline twice, each time filled and stroked in the same colour: first the
        /// outer colour shifted by 2, then the inner one shifted by 1. The body painted afterwards
        /// covers the middle, so only the shifted right and bottom edges remain as a shadow.
        /// </summary>
        protected void DrawShadow(Graphics g)
        {
            Color[] colors = new Color[] {
                mShadowColor2, // outermost
                mShadowColor1, // ^ of close hugging
            };

            // dx counts down per colour, so the outermost colour is offset furthest.
            int dx = colors.Length;
            foreach (Color c in colors)
            {
                DrawBackground(g, c, c, dx);
                dx--;
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // The inner bounds are the control's size at the origin, inset 2 on each side, then
            // shrunk by the shadow height on the right and bottom. Example: a 200x150 control
            // gives (2,2,194,144).
            mInnerBounds = Bounds;
            mInnerBounds.X = 0;
            mInnerBounds.Y = 0;
            mInnerBounds.Inflate(-2, -2);

            mInnerBounds.Width -= mShadowHeight;
            mInnerBounds.Height -= mShadowHeight;

            int spacing = CellSpacing;


            // -- compute cells rect
            Rectangle cellsRect = mInnerBounds;
            // Continuing with zero padding: Y moves to 26, height becomes 144 - 24 - 14 - 7 = 99,
            // and the 15-pixel inset gives (17,41,164,69).
            cellsRect.X += Padding.Left;
            cellsRect.Y += Padding.Top;

            cellsRect.Width -= Padding.Left + Padding.Right;
            cellsRect.Height -= Padding.Top + Padding.Bottom;


            // header
            cellsRect.Y += mCaptionHeight;

            // footer
            cellsRect.Height -= mCaptionHeight + mFooterHeight + mFooterDividerHeight;

            cellsRect.Inflate(-15, -15);

            CellsRectangle = cellsRect;

            int x = CellsRectangle.X;
            int y = CellsRectangle.Y;

            CellLayoutEventArgs cea = new CellLayoutEventArgs(this, e);
            
            // The visible list is rebuilt on every layout; only cells that fit below the maximum
            // height are added.
            DisplayCells.Clear();

            // resizing auto-size taking in account footer height.
            int footerHeight = Height - CellsRectangle.Bottom;
            // Both values are measured before the resize: the space from the cells' bottom to the
            // control's bottom, and the cells' top offset. They are added back around the content
            // height later. Example: Height 150 with the cells ending at 110 leaves 40.
            int initHeight = CellsRectangle.Y;

            int contentHeight = 0;

            foreach (ControlCell cell in Cells)
            {
                cell.X = x;
                cell.Y = y;
                // Each cell lays itself out at the running y. Afterwards it gets 5 extra pixels of
                // height and the full cells width, overriding whatever width it set.
                cell.OnLayout(cea);

                cell.Height += 5;
                cell.Width = CellsRectangle.Width;
                contentHeight += cell.Height; 
                contentHeight += spacing;
                y += cell.Height;
                y += spacing;
                // With a maximum height set, the loop stops at the first cell whose running bottom
                // passes MaximumSize.Height minus the footer space. That cell is not displayed,
                // though its height is already in contentHeight; the clamp below caps the total.
                if(MaximumSize.Height > 0)
                {
                    if(y > (MaximumSize.Height - footerHeight))
                        break;
                }

                DisplayCells.Add(cell);
            }

            Rectangle rect = CellsRectangle;
            // CellsRectangle is resized to the stacked content, including one trailing spacing.
            rect.Height = contentHeight;
            CellsRectangle = rect;
            // The final height is the top offset plus the content plus the footer space, raised to
            // MinimumSize.Height and, when a maximum is set, capped at MaximumSize.Height.
            contentHeight += initHeight; // initial height
            contentHeight += footerHeight;   // footer height
            
            // min size
            contentHeight = Math.Max(MinimumSize.Height, contentHeight);
            
            // max size
            if(MaximumSize.Height > 0)
                contentHeight = Math.Min(contentHeight, MaximumSize.Height);

            // update height
            Height = contentHeight;

            /* this is a re-computation of InnerBounds because the height of the control 
             * may have changed. If you now try to redraw it will be too short. For example, see
             * the Favoris Edit where the cell editors are added, the computation is inaccurate. */ 
            mInnerBounds = Bounds;
            mInnerBounds.X = 0;
            mInnerBounds.Y = 0;
            mInnerBounds.Inflate(-2, -2);

            mInnerBounds.Width -= mShadowHeight;
            mInnerBounds.Height -= mShadowHeight;
        }

        /// <summary>
        /// Paints back to front: shadow, body fill, caption, caption border, footer divider,
        /// footer, outline, and last the cells through base.OnPaint, so the cells sit on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // shadow
            DrawShadow(g);

            // A Color.Empty pen has zero alpha, so this call only fills the body; the later call
            // at the end, with an empty fill, only draws the outline.
            DrawRoundedBackground(g, Color.Empty, mBodyColor);

            // header
            DrawRoundedCaption(g);

            // caption border
            int borderY = mInnerBounds.Y + this.mCaptionHeight;
            using (Pen pen = new Pen(mCaptionBorderTop))
            {
                // A dark line at the caption's bottom and a light line one pixel below it form the
                // caption border.
                g.DrawLine(pen, mInnerBounds.X, borderY, mInnerBounds.Right, borderY);
            }
            borderY += 1;

            using (Pen pen = new Pen(mCaptionBorderBottom))
            {
                g.DrawLine(pen, mInnerBounds.X, borderY, mInnerBounds.Right, borderY);
            }

            // Footer divider
            Rectangle dividerRect = mInnerBounds;
            // The divider sits directly above the footer. Example: inner bottom 146 puts the
            // divider at 125 to 132 and the footer at 132 to 146.
            dividerRect.Y = mInnerBounds.Bottom - (
                this.mFooterHeight + this.mFooterDividerHeight);
            dividerRect.Height = mFooterDividerHeight;
            LinearGradientMode mode = LinearGradientMode.Vertical;
            using (Brush brush = new LinearGradientBrush(
                dividerRect, mFooterDividerColorStart, mFooterDividerColorEnd, mode))
            {
                g.FillRectangle(brush, dividerRect);
            }

            DrawFooter(g);
            DrawRoundedBackground(g, mBorderColor, Color.Empty);
            base.OnPaint(e);
        }

        #region our stuff

        /// <summary>
        /// A rounded rectangle whose corners are 90-degree arcs in 10x10 boxes, giving a 5-pixel
        /// radius. It is filled, then stroked. SmoothingMode is left at HighQuality on the Graphics
        /// for everything drawn after it.
        /// </summary>
        private void DrawRoundedBackground(
           Graphics gfx,
           Color borderColor,
           Color fillColor
            )
        {
            Rectangle innerBounds = mInnerBounds;
            Pen pen = new Pen(borderColor);
            GraphicsPath path = new GraphicsPath();
            int x = innerBounds.X;
            int y = innerBounds.Y;
            int width = innerBounds.Width;
            int height = innerBounds.Height;

            int cornerWidth = 5;
            int cornerHeight = 5;

            path.AddArc(x, y, cornerWidth + cornerWidth, cornerHeight + cornerHeight, 180, 90);
            path.AddLine(x + cornerWidth, y, x + width - cornerWidth, y);
            path.AddArc(x + width - (2 * cornerWidth), y, (2 * cornerWidth), (2 * cornerHeight), 270, 90);
            path.AddLine(x + width, y + cornerHeight, x + width, y + height - cornerHeight);
            path.AddArc(x + width - (2 * cornerWidth), y + height - (2 * cornerHeight),
                cornerWidth + cornerWidth, cornerHeight + cornerHeight, 0, 91);
            path.AddLine(x + cornerWidth, y + height, x + width - cornerWidth, y + height);
            path.AddArc(x, y + height - (2 * cornerHeight), (2 * cornerWidth), (2 * cornerHeight), 90, 91);
            path.CloseFigure();

            gfx.SmoothingMode = SmoothingMode.HighQuality;
            using (Brush brush = new SolidBrush(fillColor))
            {
                gfx.FillPath(brush, path);
            }
            gfx.DrawPath(pen, path);
            pen.Dispose();
            path.Dispose();
        }

        /// <summary>
        /// Draws the caption band as a gradient-filled path with 5-pixel top corners and 1-pixel
        /// bottom corners, then its text. Also stores mCaptionBounds and mTextBounds, which the
        /// caption colour setters invalidate.
        /// </summary>
        private void DrawRoundedCaption(Graphics g)
        {
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            Rectangle innerBounds = mInnerBounds;

            innerBounds.Height = mCaptionHeight;

            mCaptionBounds = innerBounds;

            int lpad = 10;
            mTextBounds = innerBounds;
            mTextBounds.X += lpad;
            mTextBounds.Width -= lpad + lpad;
            mTextBounds.Height = this.Font.Height;
            mTextBounds.Y = innerBounds.Y +
                (mCaptionHeight / 2 - mTextBounds.Height / 2);

            GraphicsPath path = new GraphicsPath();

            LinearGradientMode mode = LinearGradientMode.Vertical;

            Brush brush = new LinearGradientBrush(
                innerBounds, mCaptionColorStart, mCaptionColorEnd, mode);

            int x = innerBounds.X;
            int y = innerBounds.Y;
            int width = innerBounds.Width;
            int height = innerBounds.Height;

            // Top left
            int cornerWidth = 5;
            int cornerHeight = 5;
            path.AddArc(x, y, cornerWidth + cornerWidth, cornerHeight + cornerHeight, 180, 90);
            path.AddLine(x + cornerWidth, y, x + width - cornerWidth, y);

            // Top right
            path.AddArc(x + width - (2 * cornerWidth), y, (2 * cornerWidth), (2 * cornerHeight), 270, 90);

            path.AddLine(x + width, y + cornerHeight, x + width, y + height - cornerHeight);

            // Bottom right
            cornerWidth = cornerHeight = 1;
            path.AddArc(x + width - (2 * cornerWidth), y + height - (2 * cornerHeight),
                cornerWidth + cornerWidth, cornerHeight + cornerHeight, 0, 90);


            path.AddLine(x + cornerWidth, y + height, x + width - cornerWidth, y + height);

            path.AddArc(x, y + height - (2 * cornerHeight), (2 * cornerWidth), (2 * cornerHeight), 90, 90);

            path.CloseFigure();

            g.SmoothingMode = SmoothingMode.HighQuality;
            g.FillPath(brush, path);
            brush.Dispose();
            path.Dispose();
            using (Brush textBrush = new SolidBrush(mCaptionForeColor))
            {
                g.DrawString(Text, mCaptionFont, textBrush, mTextBounds, StringFormat);
            }
        }


        #endregion
    }
}
