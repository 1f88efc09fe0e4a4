using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace TALMEBEX.Infrastructure.Control
{
    /// <summary>
    /// Combo box of the WIC screens for code lists: MyList holds every entry (active or not),
    /// MyActiveList the entries that may be chosen. The combo lists the active entries, plus the
    /// entry now selected when it is an inactive one of MyList, so a record saved with a code
    /// that was later retired still shows its code. ReadOnly shows the value without letting the
    /// clerk change it.
    /// </summary>
    public class WICComboBox : ComboBox
    {
        #region Fields

        private IList _myList;
        private IList _myActiveList;
        private bool _readOnly;
        private bool _allowNull = true;
        private AcceptedType _type = AcceptedType.Text;

        #endregion

        #region Properties

        /// <summary>
        /// Every entry of the code list, active or not.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList MyList
        {
            get { return this._myList; }
            set
            {
                this._myList = value;
                this.RefreshList();
            }
        }

        /// <summary>
        /// The entries that may be chosen.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList MyActiveList
        {
            get { return this._myActiveList; }
            set
            {
                this._myActiveList = value;
                this.RefreshList();
            }
        }

        /// <summary>
        /// Whether no entry may be selected; when false the first entry is selected once the
        /// list is filled and nothing else is.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowNull
        {
            get { return this._allowNull; }
            set { this._allowNull = value; }
        }

        /// <summary>
        /// Shows the value without letting the clerk change it (the list does not open and keys
        /// are ignored).
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return this._readOnly; }
            set
            {
                this._readOnly = value;
                if (value && this.DroppedDown)
                {
                    this.DroppedDown = false;
                }
            }
        }

        /// <summary>
        /// What may be typed in an editable combo.
        /// </summary>
        [DefaultValue(AcceptedType.Text)]
        public AcceptedType Type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        #endregion

        #region List

        /// <summary>
        /// Refills the combo from MyActiveList (or MyList when there is no active list), keeping
        /// the entry now selected: if it is only in MyList it is kept as an extra entry. Nothing
        /// changes when the combo already lists the same entries.
        /// </summary>
        public void RefreshList()
        {
            IList source = this._myActiveList ?? this._myList;
            if (source == null)
            {
                return;
            }

            object selectedItem = this.SelectedIndex >= 0 ? this.SelectedItem : null;
            object selectedValue = this.SelectedIndex >= 0 ? this.SelectedValue : null;

            IList items = CreateListLike(source);
            foreach (object item in source)
            {
                items.Add(item);
            }

            if (selectedItem != null && this._myActiveList != null && this._myList != null &&
                !ContainsEntry(items, selectedItem, selectedValue, this.ValueMember) &&
                ContainsEntry(this._myList, selectedItem, selectedValue, this.ValueMember))
            {
                items.Add(FindEntry(this._myList, selectedItem, selectedValue, this.ValueMember));
            }

            IList current = this.DataSource as IList;
            if (current != null && SameEntries(current, items))
            {
                return;
            }

            this.DataSource = items;

            if (selectedValue != null && !string.IsNullOrEmpty(this.ValueMember))
            {
                this.SelectedValue = selectedValue;
            }

            if (this.SelectedIndex < 0 && this.Items.Count > 0)
            {
                if (this._allowNull)
                {
                    this.SelectedIndex = -1;
                }
                else
                {
                    this.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Lists the bound entries; when an entry must be selected (AllowNull false), the first is
        /// selected once the list holds entries and none is.
        /// </summary>
        protected override void SetItemsCore(IList items)
        {
            base.SetItemsCore(items);
            if (!this._allowNull && this.SelectedIndex < 0 && this.Items.Count > 0)
            {
                this.SelectedIndex = 0;
            }
        }

        private static IList CreateListLike(IList source)
        {
            Type elementType = typeof(object);
            foreach (Type face in source.GetType().GetInterfaces())
            {
                if (face.IsGenericType && face.GetGenericTypeDefinition() == typeof(IList<>))
                {
                    elementType = face.GetGenericArguments()[0];
                    break;
                }
            }

            if (elementType == typeof(object) && source.Count > 0 && source[0] != null)
            {
                elementType = source[0].GetType();
            }

            return (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
        }

        private static bool SameEntries(IList left, IList right)
        {
            if (left.Count != right.Count)
            {
                return false;
            }

            for (int index = 0; index < left.Count; index++)
            {
                if (!object.ReferenceEquals(left[index], right[index]))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool ContainsEntry(IList list, object item, object value, string valueMember)
        {
            return FindEntry(list, item, value, valueMember) != null;
        }

        private static object FindEntry(IList list, object item, object value, string valueMember)
        {
            foreach (object entry in list)
            {
                if (object.ReferenceEquals(entry, item))
                {
                    return entry;
                }

                if (entry != null && value != null && !string.IsNullOrEmpty(valueMember))
                {
                    PropertyDescriptor property = TypeDescriptor.GetProperties(entry).Find(valueMember, true);
                    if (property != null && object.Equals(property.GetValue(entry), value))
                    {
                        return entry;
                    }
                }
            }

            return null;
        }

        #endregion

        #region Read only

        protected override void OnDropDown(EventArgs e)
        {
            if (this._readOnly)
            {
                this.BeginInvokeCloseDropDown();
                return;
            }

            base.OnDropDown(e);
        }

        private void BeginInvokeCloseDropDown()
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MethodInvoker(delegate { this.DroppedDown = false; }));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (this._readOnly && e.KeyCode != Keys.Tab)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                return;
            }

            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (this._readOnly)
            {
                e.Handled = true;
                return;
            }

            if (!char.IsControl(e.KeyChar) && this.DropDownStyle != ComboBoxStyle.DropDownList &&
                !WICExtender.IsAcceptedText(e.KeyChar.ToString(), this._type, true, 0) && this._type != AcceptedType.numeric)
            {
                e.Handled = true;
                return;
            }

            base.OnKeyPress(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (this._readOnly)
            {
                return;
            }

            base.OnMouseWheel(e);
        }

        #endregion
    }
}
