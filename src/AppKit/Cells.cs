/*
 * Lays out, paints and hit-tests a control built from rows of cells, and turns a click on a cell
 * into a routed command. Adding or clearing cells makes the collection call PerformLayout.
 * OnLayout then computes CellsRectangle, stacks each cell below the one before it and rebuilds
 * DisplayCells. Painting, hot tracking and clicks read DisplayCells, not Cells. Mouse moves mark
 * the first enabled cell under the pointer Hot, with its cursor and tooltip. A click on a cell
 * that has a Command sends the command to CommandRouter, starting at this control.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit
{
    public enum CellStyle
    {
        Link, Header
    }

    public enum CellState
    {
        Normal, Hot
    }

    /// <summary>
    /// A control that lays out and paints rows of cells. The enabled cell under the pointer is
    /// Hot; a click on it routes its Command.
    /// </summary>
    public class CellBasedControl : UserControl
    {
        private ToolTip mToolTip = new ToolTip();
        /// <summary>
        /// The cell last made Hot, or null; SetHotCell compares against it.
        /// </summary>
        private ControlCell mHotCell;

        public CellBasedControl()
        {
            // The collection keeps this control as its owner so that inserts and clears can lay it
            // out again.
            Cells = new ControlCellCollection(this);
        }

        /// <summary>A change lays the cells out again.</summary>
        public ControlCellCollection Cells { get; private set; }
        /// <summary>The cells laid out and shown.</summary>
        public List<ControlCell> DisplayCells { get; } = new List<ControlCell>();
        /// <summary>
        /// Set on each layout pass; every cell takes its X and Width from it.
        /// </summary>
        public Rectangle CellsRectangle { get; set; }
        /// <summary>
        /// Icon space that each cell keeps when icons are on, even when it has no image.
        /// </summary>
        public Size CellMinImageSize { get; set; }
        public bool EnableMultiSelection { get; set; }
        public bool EnableCellIcons { get; set; } = true;
        public Color HyperlinkForeColor { get; set; } = SystemColors.HotTrack;
        /// <summary>
        /// A single line, centred vertically, cut with an ellipsis when it doesn't fit.
        /// </summary>
        public StringFormat StringFormat { get; set; } = new StringFormat(StringFormatFlags.NoWrap)
        {
            LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter
        };

        /// <summary>The client area less the Padding.</summary>
        protected virtual void ComputeCellsRectangle()
        {
            // Padding.Horizontal and Padding.Vertical are the sums of both sides: a 200x100 client
            // area with Padding 5 gives X 5, Y 5, Width 190, Height 90.
            Rectangle r = ClientRectangle;
            r.X += Padding.Left;
            r.Y += Padding.Top;
            r.Width -= Padding.Horizontal;
            r.Height -= Padding.Vertical;
            CellsRectangle = r;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // This must come before the cells lay out, because ControlCell.OnLayout reads
            // CellsRectangle.Width.
            ComputeCellsRectangle();
            CellLayoutEventArgs cea = new CellLayoutEventArgs(this, e);
            // Rebuilt on every pass, so it follows the order of Cells.
            DisplayCells.Clear();
            int y = CellsRectangle.Y;
            foreach (ControlCell cell in Cells)
            {
                cell.X = CellsRectangle.X;
                cell.Y = y;
                cell.OnLayout(cea);
                // Each cell's Height is known only after its own OnLayout. Cells of 20 and 16 px
                // starting at y 5 get Y 5 and Y 25. Cells below the bottom of CellsRectangle are
                // still placed and shown.
                y += cell.Height;
                DisplayCells.Add(cell);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            CellPaintEventArgs cpe = new CellPaintEventArgs(this, e);
            foreach (ControlCell cell in DisplayCells)
                cell.OnPaintCellInner(cpe);
        }

        private ControlCell CellAt(Point p)
        {
            // Display order decides, and disabled cells are skipped, so they are never Hot and
            // never clicked.
            foreach (ControlCell cell in DisplayCells)
            {
                if (cell.Enabled && cell.Bounds.Contains(p))
                    return cell;
            }
            return null;
        }

        private void SetHotCell(ControlCell hot)
        {
            // Without this return, every move inside the same cell would show the tooltip again
            // and repaint.
            if (hot == mHotCell)
                return;
            mHotCell = hot;
            foreach (ControlCell cell in DisplayCells)
                cell.State = cell == hot ? CellState.Hot : CellState.Normal;
            Cursor = hot == null || hot.Cursor == null ? Cursors.Default : hot.Cursor;
            if (hot == null || hot.ToolTipText == null)
                mToolTip.Hide(this);
            else
                mToolTip.Show(hot.ToolTipText, this, hot.X, hot.Y + hot.Height);
            // Repaints the whole control so that both the old and the new hot cell redraw.
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SetHotCell(CellAt(e.Location));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHotCell(null);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // The cell is hit-tested again at the click point, not taken from mHotCell.
            ControlCell cell = CellAt(e.Location);
            if (cell != null && cell.Command != null)
                CommandRouter.Route(this, new CommandContext(cell.Command));
        }
    }

    /// <summary>The cells of a control; adding or clearing them lays the control out again.</summary>
    public class ControlCellCollection : Collection<ControlCell>
    {
        private CellBasedControl mOwner;

        public ControlCellCollection(CellBasedControl owner)
        {
            mOwner = owner;
        }

        protected override void InsertItem(int index, ControlCell item)
        {
            base.InsertItem(index, item);
            // Add goes through InsertItem, so adding n cells lays the control out n times.
            mOwner.PerformLayout();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            mOwner.PerformLayout();
        }
    }

    /// <summary>A row of a CellBasedControl: an icon and a line of text.</summary>
    public class ControlCell
    {
        /// <summary>
        /// X and Y come from the control's OnLayout; Width and Height from the cell's own OnLayout.
        /// </summary>
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public Rectangle Bounds
        {
            get { return new Rectangle(X, Y, Width, Height); }
        }

        public string Text { get; set; }
        public Image Image { get; set; }
        public Image HotImage { get; set; }
        /// <summary>Empty: the control's ForeColor.</summary>
        public Color ForeColor { get; set; }
        public CellState State { get; set; }
        public bool Enabled { get; set; } = true;
        public Cursor Cursor { get; set; }
        public string ToolTipText { get; set; }
        public Command Command { get; set; }
        public CellStyle CellStyle { get; set; }
        public bool EnableIcon { get; set; } = true;
        /// <summary>The width kept for the icon, set by OnLayout.</summary>
        public int IconWidth { get; protected set; }

        /// <summary>The space between the cell's edges and its content.</summary>
        public Padding GetPadding(CellBasedControl control)
        {
            // Always 5 on each side, whatever the control. Painting uses only Left, as the gap
            // between icon and text.
            return new Padding(5);
        }

        /// <summary>A row as wide as the cells and as tall as the text or the icon.</summary>
        public virtual void OnLayout(CellLayoutEventArgs e)
        {
            CellBasedControl ctl = e.Control;
            // Icon space is kept only when both the cell and the control allow icons.
            bool icon = EnableIcon && ctl.EnableCellIcons;
            Size min = icon ? ctl.CellMinImageSize : Size.Empty;
            Size image = icon && Image != null ? Image.Size : Size.Empty;
            IconWidth = Math.Max(min.Width, image.Width);
            Width = ctl.CellsRectangle.Width;
            // With CellMinImageSize 16x16, a 24x20 image and a font 13 px high: IconWidth 24,
            // Height 20. With icons off: IconWidth 0 and Height 13.
            Height = Math.Max(ctl.Font.Height, Math.Max(min.Height, image.Height));
        }

        /// <summary>
        /// The icon, then the text: grey when disabled, the hyperlink colour when Hot.
        /// </summary>
        public virtual void OnPaintCellInner(CellPaintEventArgs e)
        {
            CellBasedControl ctl = e.Control;
            Graphics g = e.ControlEventArgs.Graphics;

            // HotImage is used only when the cell is Hot and HotImage is set.
            Image image = State == CellState.Hot && HotImage != null ? HotImage : Image;
            // An IconWidth of 0 means icons are off, so no image is drawn even when one is set.
            // The image keeps its own size and is centred vertically, not scaled to IconWidth.
            if (image != null && IconWidth > 0)
                g.DrawImage(image, X, Y + (Height - image.Height) / 2, image.Width, image.Height);

            Color color = ForeColor.IsEmpty ? ctl.ForeColor : ForeColor;
            // Grey for a disabled cell comes before the hot colour.
            if (!Enabled)
                color = SystemColors.GrayText;
            else if (State == CellState.Hot)
                color = ctl.HyperlinkForeColor;

            // With X 5 and IconWidth 24, the text starts at 34 and runs to the cell's right edge.
            int textX = X + (IconWidth > 0 ? IconWidth + GetPadding(ctl).Left : 0);
            Rectangle textBounds = new Rectangle(textX, Y, Bounds.Right - textX, Height);
            using (Brush brush = new SolidBrush(color))
            {
                g.DrawString(Text, ctl.Font, brush, textBounds, ctl.StringFormat);
            }
        }
    }

    public class CellLayoutEventArgs : EventArgs
    {
        public CellLayoutEventArgs(CellBasedControl control, LayoutEventArgs e)
        {
            Control = control;
        }

        public CellBasedControl Control { get; private set; }
    }

    public class CellPaintEventArgs : EventArgs
    {
        public CellPaintEventArgs(CellBasedControl control, PaintEventArgs e)
        {
            Control = control;
            // Cells draw with this event's Graphics.
            ControlEventArgs = e;
        }

        public CellBasedControl Control { get; private set; }
        public PaintEventArgs ControlEventArgs { get; private set; }
    }
}
