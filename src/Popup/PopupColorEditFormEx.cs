/*
 * Builds a dropdown for a ColorEdit from three stacked controls: a button that picks Color.Empty,
 * a grid of color cells, and a button that opens the standard color dialog. Every choice goes
 * through OnEnterColor, which stores the color in resultColor and closes the popup, and
 * ResultValue returns that stored value. ShowPopupForm selects the cell that matches the editor's
 * current color and seeds resultColor with the current edit value before the form shows. While the
 * color dialog is open, the cells control's LockFocus flag makes AllowMouseClick and
 * FormContainsFocus report true, so the popup still counts as focused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Design.Dialogs;
using DevExpress.XtraEditors.Styles;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Popup
{
    public partial class PopupColorEditFormEx : PopupBaseForm
    {
        public PopupColorEditFormEx(ColorEdit ownerEdit)
            : base(ownerEdit)
        {
            resultColor = Color.Empty;

            // Each button is 40 pixels high, and CalcFormSize adds 80 for the two of them, so
            // changing either height means changing that constant too.
            SimpleButton btnSystemDefaut = new SimpleButton();
            btnSystemDefaut.Text = "无颜色";
            btnSystemDefaut.BorderStyle = BorderStyles.Style3D;
            btnSystemDefaut.LookAndFeel.ParentLookAndFeel = OwnerEdit.LookAndFeel;
            btnSystemDefaut.Height = 40;
            btnSystemDefaut.Width = ColorCellsControlViewInfo.BestSize.Width;
            btnSystemDefaut.Location = new Point(0, 0);
            btnSystemDefaut.Click += new EventHandler(OnSystemDefaultClick);
            this.Controls.Add(btnSystemDefaut);

            // create color cells control
            ColorCellsControl colorCells = new ColorCellsControl();
            colorCells.Properties = OwnerEdit.Properties;
            colorCells.EnterColor += new EnterColorEventHandler(OnEnterColor);
            colorCells.Size = ColorCellsControlViewInfo.BestSize;
            // The grid starts directly under the first button, at y = 40.
            colorCells.Location = new Point(0, btnSystemDefaut.Height);
            colorCells.BorderStyle = BorderStyles.NoBorder;
            colorCells.LookAndFeel.ParentLookAndFeel = OwnerEdit.LookAndFeel;
            // Controls are added in this order because CellsControl fetches the grid as
            // Controls[1], so it must be the second control added.
            this.Controls.Add(colorCells);

            SimpleButton btnCustomColors = new SimpleButton();
            btnCustomColors.Text = "更多颜色";
            btnCustomColors.BorderStyle = BorderStyles.Style3D;
            btnCustomColors.LookAndFeel.ParentLookAndFeel = OwnerEdit.LookAndFeel;
            btnCustomColors.Height = 40;
            btnCustomColors.Width = ColorCellsControlViewInfo.BestSize.Width;
            // With a grid height of H, this places the second button at y = H + 40, directly under
            // the grid.
            btnCustomColors.Location = new Point(0, ColorCellsControlViewInfo.BestSize.Height + btnSystemDefaut.Height);
            btnCustomColors.Click += new EventHandler(OnCustomColorsClick);
            this.Controls.Add(btnCustomColors);
        }

        protected virtual ColorListBox CreateColorListBox()
        {
            return new ColorListBox();
        }

        protected virtual void OnEnterColor(object sender, EnterColorEventArgs e)
        {
            resultColor = e.Color;
            OwnerEdit.ClosePopup();
        }

        protected virtual void OnSystemDefaultClick(object sender, EventArgs e)
        {
            // Color.Empty stands for the no-color choice, which matches the initial value set in
            // ColorEditEx.
            OnEnterColor(sender, new EnterColorEventArgs(Color.Empty));
        }

        protected virtual void OnCustomColorsClick(object sender, EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = OwnerEdit.Color;
                // The flag is raised before the modal dialog opens and lowered after it closes, so
                // the popup still reports focus while the dialog is active.
                CellsControl.LockFocus = true;
                DialogResult result = dialog.ShowDialog(this);
                CellsControl.LockFocus = false;
                // On Cancel, resultColor stays unchanged and the popup remains open.
                if (result == DialogResult.OK) OnEnterColor(sender, new EnterColorEventArgs(dialog.Color));
            }
        }

        public override void ProcessKeyDown(KeyEventArgs e)
        {
            base.ProcessKeyDown(e);
            if (e.Handled) return;
            // A Tab key that the base class did not handle is marked handled here, so no later
            // handler processes it.
            if (e.KeyCode == Keys.Tab)
            {
                e.Handled = true;
            }
        }

        public override void ShowPopupForm()
        {
            // If no cell matches the current color, FindIndex returns -1, and that value becomes
            // the SelectedIndex.
            FindEditColor(OwnerEdit.Color);
            // Seeding resultColor with the current edit value means that closing without a choice
            // hands back the unchanged value.
            resultColor = this.OwnerEdit.EditValue;
            base.ShowPopupForm();

        }

        protected virtual void FindEditColor(Color color)
        {
            // Colors are compared by ToArgb, so Color.Red matches Color.FromArgb(255, 255, 0, 0)
            // even though the two are not equal as Color values.
            CellsControl.SelectedIndex = Array.FindIndex(CellsControl.Colors, c => c.ToArgb() == color.ToArgb());
        }

        public override void HidePopupForm()
        {
            base.HidePopupForm();
        }


        public override Size CalcFormSize()
        {
            Size result = ColorCellsControlViewInfo.BestSize;
            // The 80 pixels are the two 40-pixel buttons added above and below the grid.
            result.Height += 80;
            return result;
        }

        public override bool AllowMouseClick(Control control, Point mousePosition)
        {
            if (base.AllowMouseClick(control, mousePosition)) return true;
            return CellsControl.LockFocus;
        }

        public override bool FormContainsFocus
        {
            get
            {
                return base.FormContainsFocus || CellsControl.LockFocus;
            }
        }


        private ColorCellsControl CellsControl
        {
            get
            {
                // This relies on the grid being the second control added in the constructor.
                return (ColorCellsControl)this.Controls[1];
            }
        }

        private string CustomColorsName { get { return "CustomColors"; } }

        public RepositoryItemColorEdit Properties
        {
            get
            {
                return base.Properties as RepositoryItemColorEdit;
            }
        }

        public override object ResultValue
        {
            get { return resultColor; }
        }
        public ColorEdit OwnerEdit
        {
            get
            {
                return base.OwnerEdit as ColorEdit;
            }
        }
        /// <summary>
        /// The field is typed as object because it is seeded from EditValue, which is also an
        /// object.
        /// </summary>
        private object resultColor;
    }

}
