using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TALMEBEX.Infrastructure.Control
{
    /// <summary>
    /// Grid of the WIC screens. AddRowButton and RemoveRowButton, when set, add a row to the
    /// bound list (or the grid) and remove the current row; RowEditing is the index of the row
    /// being edited (-1 for none) and RowValid whether that row's values passed the screen's
    /// checks, so the buttons stay off while a row is not valid.
    /// </summary>
    public class WICDataGridView : DataGridView
    {
        #region Fields

        private Button _addRowButton;
        private Button _removeRowButton;
        private int _rowEditing = -1;
        private bool _rowValid = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the grid; a bound grid shows only the columns laid out for it.
        /// </summary>
        public WICDataGridView()
        {
            this.AutoGenerateColumns = false;
        }

        #endregion

        #region Properties

        /// <summary>Button that adds a row (null for none).</summary>
        [DefaultValue(null)]
        public Button AddRowButton
        {
            get { return this._addRowButton; }
            set
            {
                if (this._addRowButton != null)
                {
                    this._addRowButton.Click -= this.OnAddRowButtonClick;
                }

                this._addRowButton = value;
                if (this._addRowButton != null)
                {
                    this._addRowButton.Click += this.OnAddRowButtonClick;
                }

                this.UpdateButtons();
            }
        }

        /// <summary>Button that removes the current row (null for none).</summary>
        [DefaultValue(null)]
        public Button RemoveRowButton
        {
            get { return this._removeRowButton; }
            set
            {
                if (this._removeRowButton != null)
                {
                    this._removeRowButton.Click -= this.OnRemoveRowButtonClick;
                }

                this._removeRowButton = value;
                if (this._removeRowButton != null)
                {
                    this._removeRowButton.Click += this.OnRemoveRowButtonClick;
                }

                this.UpdateButtons();
            }
        }

        /// <summary>Index of the row being edited; -1 for none.</summary>
        [DefaultValue(-1)]
        public int RowEditing
        {
            get { return this._rowEditing; }
            set
            {
                this._rowEditing = value;
                this.UpdateButtons();
            }
        }

        /// <summary>Whether the row being edited passed the screen's checks.</summary>
        [DefaultValue(true)]
        public bool RowValid
        {
            get { return this._rowValid; }
            set
            {
                this._rowValid = value;
                this.UpdateButtons();
            }
        }

        #endregion

        #region Templates

        /// <summary>
        /// Makes this grid look and behave like the template grid (usually a hidden grid laid out
        /// in the designer): its settings and cell styles are copied and its columns cloned (name,
        /// bound property, header, width, visibility, read only and style), replacing the columns
        /// this grid had. The template is passed by reference as the screens do; it is not changed.
        /// </summary>
        public void CloneStyles(ref WICDataGridView template)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            this.AllowUserToAddRows = template.AllowUserToAddRows;
            this.AllowUserToDeleteRows = template.AllowUserToDeleteRows;
            this.AllowUserToResizeRows = template.AllowUserToResizeRows;
            this.AllowUserToResizeColumns = template.AllowUserToResizeColumns;
            this.AutoGenerateColumns = template.AutoGenerateColumns;
            this.BackgroundColor = template.BackgroundColor;
            this.BorderStyle = template.BorderStyle;
            this.GridColor = template.GridColor;
            this.Font = template.Font;
            this.EnableHeadersVisualStyles = template.EnableHeadersVisualStyles;
            this.MultiSelect = template.MultiSelect;
            this.SelectionMode = template.SelectionMode;
            this.ReadOnly = template.ReadOnly;
            this.ColumnHeadersVisible = template.ColumnHeadersVisible;
            this.ColumnHeadersBorderStyle = template.ColumnHeadersBorderStyle;
            this.ColumnHeadersHeightSizeMode = template.ColumnHeadersHeightSizeMode;
            if (template.ColumnHeadersHeightSizeMode != DataGridViewColumnHeadersHeightSizeMode.AutoSize)
            {
                this.ColumnHeadersHeight = template.ColumnHeadersHeight;
            }

            this.RowHeadersVisible = template.RowHeadersVisible;
            this.RowHeadersBorderStyle = template.RowHeadersBorderStyle;
            this.RowHeadersWidthSizeMode = template.RowHeadersWidthSizeMode;
            this.RowHeadersWidth = template.RowHeadersWidth;
            this.RowTemplate.Height = template.RowTemplate.Height;

            this.DefaultCellStyle = template.DefaultCellStyle.Clone();
            this.ColumnHeadersDefaultCellStyle = template.ColumnHeadersDefaultCellStyle.Clone();
            this.RowHeadersDefaultCellStyle = template.RowHeadersDefaultCellStyle.Clone();
            this.RowsDefaultCellStyle = template.RowsDefaultCellStyle.Clone();
            this.AlternatingRowsDefaultCellStyle = template.AlternatingRowsDefaultCellStyle.Clone();

            this.Columns.Clear();
            foreach (DataGridViewColumn column in template.Columns)
            {
                DataGridViewColumn copy = (DataGridViewColumn)column.Clone();
                copy.Name = column.Name;
                copy.DataPropertyName = column.DataPropertyName;
                copy.HeaderText = column.HeaderText;
                copy.Width = column.Width;
                copy.Visible = column.Visible;
                copy.ReadOnly = column.ReadOnly;
                copy.DefaultCellStyle = column.DefaultCellStyle.Clone();
                this.Columns.Add(copy);
            }

            this.AddRowButton = null;
            this.RemoveRowButton = null;
            this.RowEditing = -1;
            this.RowValid = true;
        }

        #endregion

        #region Behaviour

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            this.RowEditing = e.RowIndex;
            base.OnCellBeginEdit(e);
        }

        protected override void OnRowValidated(DataGridViewCellEventArgs e)
        {
            base.OnRowValidated(e);
            if (e.RowIndex == this._rowEditing)
            {
                this.RowEditing = -1;
            }
        }

        private void OnAddRowButtonClick(object sender, EventArgs e)
        {
            if (!this._rowValid || this.ReadOnly)
            {
                return;
            }

            IBindingList list = this.GetBoundList();
            if (list != null)
            {
                if (list.AllowNew)
                {
                    list.AddNew();
                }
            }
            else if (this.DataSource == null)
            {
                this.Rows.Add();
            }

            if (this.Rows.Count > 0 && this.Columns.Count > 0)
            {
                int last = this.AllowUserToAddRows && this.Rows.Count > 1 ? this.Rows.Count - 2 : this.Rows.Count - 1;
                this.CurrentCell = this.Rows[last].Cells[this.FirstVisibleColumnIndex()];
                this.RowEditing = last;
            }
        }

        private void OnRemoveRowButtonClick(object sender, EventArgs e)
        {
            if (this.ReadOnly || this.CurrentRow == null || this.CurrentRow.IsNewRow)
            {
                return;
            }

            this.Rows.Remove(this.CurrentRow);
            this.RowEditing = -1;
            this.RowValid = true;
        }

        private IBindingList GetBoundList()
        {
            BindingSource source = this.DataSource as BindingSource;
            if (source != null)
            {
                return source;
            }

            return this.DataSource as IBindingList;
        }

        private int FirstVisibleColumnIndex()
        {
            foreach (DataGridViewColumn column in this.Columns)
            {
                if (column.Visible)
                {
                    return column.Index;
                }
            }

            return 0;
        }

        private void UpdateButtons()
        {
            if (this._addRowButton != null)
            {
                this._addRowButton.Enabled = this._rowValid && !this.ReadOnly;
            }

            if (this._removeRowButton != null)
            {
                this._removeRowButton.Enabled = !this.ReadOnly && this.Rows.Count > 0;
            }
        }

        #endregion
    }
}
