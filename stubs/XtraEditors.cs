// Stand-in for the DevExpress XtraEditors controls: only what this library uses, on plain
// Windows Forms.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Popup;

namespace DevExpress.Utils { }
namespace DevExpress.XtraEditors.Styles { }
namespace DevExpress.XtraEditors.Drawing { }
namespace DevExpress.XtraEditors.Design.Dialogs { }
namespace DevExpress.XtraEditors.Repository { }
namespace DevExpress.XtraEditors.Controls { }

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// This stub is empty, so Properties exposes no settings, unlike DevExpress, where a repository
    /// item carries the editor's settings.
    /// </summary>
    public class RepositoryItemColorEdit { }

    /// <summary>
    /// This stub has only two values, while the DevExpress enum also has others such as Default,
    /// Simple, Flat and UltraFlat.
    /// </summary>
    public enum BorderStyles { NoBorder, Style3D }

    public class ColorListBox : ListBox { }

    public delegate void EnterColorEventHandler(object sender, EnterColorEventArgs e);

    public class EnterColorEventArgs : EventArgs
    {
        public EnterColorEventArgs(Color color)
        {
            Color = color;
        }

        public Color Color { get; private set; }
    }

    /// <summary>
    /// This stub holds only a parent link, while the DevExpress look-and-feel object also carries
    /// skin and style settings.
    /// </summary>
    public class LookAndFeel
    {
        public LookAndFeel ParentLookAndFeel { get; set; }
    }

    public class BaseControl : Control
    {
        public BorderStyles BorderStyle { get; set; }
        public LookAndFeel LookAndFeel { get; } = new LookAndFeel();
    }

    public class SimpleButton : Button
    {
        public BorderStyles BorderStyle { get; set; }
        public LookAndFeel LookAndFeel { get; } = new LookAndFeel();
    }

    /// <summary>
    /// This stub paints only a filled swatch with a 3D border, while the DevExpress ColorEdit is a
    /// text editor with a drop-down button.
    /// </summary>
    public class ColorEdit : BaseControl
    {
        protected object _editValue, _oldEditValue;
        private PopupBaseForm popupForm;

        public object EditValue
        {
            get { return _editValue; }
            set { _editValue = value; Invalidate(); }
        }

        public Color Color { get { return _editValue is Color ? (Color)_editValue : Color.Empty; } }

        public RepositoryItemColorEdit Properties { get; } = new RepositoryItemColorEdit();

        protected virtual PopupBaseForm CreatePopupForm()
        {
            return new PopupBaseForm(this);
        }

        public void ShowPopup()
        {
            if (popupForm == null) popupForm = CreatePopupForm();
            popupForm.ShowPopupForm();
        }

        public void ClosePopup()
        {
            EditValue = popupForm.ResultValue;
            popupForm.HidePopupForm();
        }

        protected override void OnClick(EventArgs e)
        {
            ShowPopup();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush brush = new SolidBrush(Color)) e.Graphics.FillRectangle(brush, ClientRectangle);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle);
        }
    }

    public class ColorCellsControlViewInfo
    {
        public static Size BestSize
        {
            get { return new Size(8 * ColorCellsControl.CellSize, 6 * ColorCellsControl.CellSize); }
        }
    }

    public class ColorCellsControl : BaseControl
    {
        public const int CellSize = 24;

        public ColorCellsControl()
        {
            for (int i = 0; i < Colors.Length; i++)
            {
                int on = i < 24 ? 85 * (i / 8 + 1) : 255, off = i < 24 ? 0 : 64 * (i / 8 - 2);
                Colors[i] = Color.FromArgb((i & 4) > 0 ? on : off, (i & 2) > 0 ? on : off, (i & 1) > 0 ? on : off);
            }
        }

        public event EnterColorEventHandler EnterColor;
        public RepositoryItemColorEdit Properties { get; set; }
        public bool LockFocus { get; set; }
        public Color[] Colors { get; } = new Color[48];

        public int SelectedIndex { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            for (int i = 0; i < Colors.Length; i++)
            {
                Rectangle cell = new Rectangle(i % 8 * CellSize + 3, i / 8 * CellSize + 3, CellSize - 6, CellSize - 6);
                using (Brush brush = new SolidBrush(Colors[i])) e.Graphics.FillRectangle(brush, cell);
                if (i == SelectedIndex) e.Graphics.DrawRectangle(Pens.Black, Rectangle.Inflate(cell, 2, 2));
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            EnterColor(this, new EnterColorEventArgs(Colors[e.Y / CellSize * 8 + e.X / CellSize]));
        }
    }
}

namespace DevExpress.XtraEditors.Popup
{
    public class PopupBaseForm : Form, IMessageFilter
    {
        public PopupBaseForm(ColorEdit ownerEdit)
        {
            OwnerEdit = ownerEdit;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Application.AddMessageFilter(this);
        }

        public ColorEdit OwnerEdit { get; private set; }
        public RepositoryItemColorEdit Properties { get { return OwnerEdit.Properties; } }
        public virtual object ResultValue { get { return OwnerEdit.EditValue; } }
        public virtual bool FormContainsFocus { get { return ContainsFocus; } }

        public virtual Size CalcFormSize()
        {
            return ClientSize;
        }

        public virtual void ShowPopupForm()
        {
            ClientSize = CalcFormSize();
            Location = OwnerEdit.PointToScreen(new Point(0, OwnerEdit.Height));
            Show(OwnerEdit.FindForm());
        }

        public virtual void HidePopupForm()
        {
            Hide();
        }

        public virtual void ProcessKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Escape) return;
            OwnerEdit.ClosePopup();
            e.Handled = true;
        }

        public virtual bool AllowMouseClick(Control control, Point mousePosition)
        {
            return Bounds.Contains(mousePosition);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            KeyEventArgs e = new KeyEventArgs(keyData);
            ProcessKeyDown(e);
            return e.Handled || base.ProcessDialogKey(keyData);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (Visible && !FormContainsFocus) OwnerEdit.ClosePopup();
        }

        public bool PreFilterMessage(ref Message m)
        {
            // WM_LBUTTONDOWN
            if (Visible && m.Msg == 0x201 && !AllowMouseClick(FromHandle(m.HWnd), MousePosition)) OwnerEdit.ClosePopup();
            return false;
        }
    }
}
