/*
 * Subclasses the DevExpress color editor so both its current and previous edit values start as
 * Color.Empty, and so its dropdown is PopupColorEditFormEx instead of the stock popup.
 */
using System.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Design.Dialogs;

namespace DevExpress.XtraEditors
{
    public class ColorEditEx : ColorEdit
    {
        public ColorEditEx() : base()
        {
            _editValue = _oldEditValue = Color.Empty;
        }

        protected override XtraEditors.Popup.PopupBaseForm CreatePopupForm()
        {
            return new PopupColorEditFormEx(this);
        }
    }
}
