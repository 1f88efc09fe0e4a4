using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace TALMEBEX.Infrastructure.Control
{
    /// <summary>
    /// Tree of the WIC screens. Bound to a list (DataSource, or its DataMember list property), it
    /// shows one node per item with the Group's DisplayMember, and under it the entries of the
    /// item's Group.RelationName list with the tree's DisplayMember; each node's Tag is its item.
    /// A screen may also fill Nodes itself (DataSource null). ReadOnly refuses the clerk's checks
    /// and label edits.
    /// </summary>
    public class WICTreeView : TreeView
    {
        #region Fields

        private readonly TreeViewGroup _group = new TreeViewGroup();
        private object _dataSource;
        private string _dataMember = string.Empty;
        private string _displayMember = string.Empty;
        private string _valueMember = string.Empty;

        #endregion

        #region Properties

        /// <summary>How the top level items and their children are taken from the data.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeViewGroup Group
        {
            get { return this._group; }
        }

        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return this._dataSource; }
            set
            {
                this._dataSource = value;
                this.Rebind();
            }
        }

        [DefaultValue("")]
        public string DataMember
        {
            get { return this._dataMember; }
            set
            {
                this._dataMember = value ?? string.Empty;
                this.Rebind();
            }
        }

        /// <summary>Property of a child item shown as its node's text.</summary>
        [DefaultValue("")]
        public string DisplayMember
        {
            get { return this._displayMember; }
            set { this._displayMember = value ?? string.Empty; }
        }

        /// <summary>Property of a child item that identifies it.</summary>
        [DefaultValue("")]
        public string ValueMember
        {
            get { return this._valueMember; }
            set { this._valueMember = value ?? string.Empty; }
        }

        [DefaultValue(false)]
        public bool ReadOnly { get; set; }

        /// <summary>The value (ValueMember, else Group.ValueMember) of the selected node's item.</summary>
        [Browsable(false)]
        public object SelectedValue
        {
            get
            {
                if (this.SelectedNode == null || this.SelectedNode.Tag == null)
                {
                    return null;
                }

                string member = this.SelectedNode.Parent == null ? this._group.ValueMember : this._valueMember;
                return string.IsNullOrEmpty(member) ? this.SelectedNode.Tag : TreeViewGroup.GetMemberValue(this.SelectedNode.Tag, member);
            }
        }

        #endregion

        #region Binding

        /// <summary>
        /// Rebuilds the nodes from the bound data; without data the nodes are left to the screen.
        /// </summary>
        public void Rebind()
        {
            object data = this._dataSource;
            if (data == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(this._dataMember))
            {
                data = TreeViewGroup.GetMemberValue(data, this._dataMember);
            }

            IListSource listSource = data as IListSource;
            IEnumerable items = listSource != null ? listSource.GetList() : data as IEnumerable;
            if (items == null)
            {
                return;
            }

            this.BeginUpdate();
            try
            {
                this.Nodes.Clear();
                foreach (object item in items)
                {
                    TreeNode node = new TreeNode(TreeViewGroup.GetMemberText(item, this._group.DisplayMember));
                    node.Tag = item;
                    IEnumerable children = TreeViewGroup.GetMemberValue(item, this._group.RelationName) as IEnumerable;
                    if (children != null && !(children is string))
                    {
                        foreach (object child in children)
                        {
                            TreeNode childNode = new TreeNode(TreeViewGroup.GetMemberText(child, this._displayMember));
                            childNode.Tag = child;
                            node.Nodes.Add(childNode);
                        }
                    }

                    this.Nodes.Add(node);
                }
            }
            finally
            {
                this.EndUpdate();
            }
        }

        #endregion

        #region Read only

        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            if (this.ReadOnly && e.Action != TreeViewAction.Unknown)
            {
                e.Cancel = true;
                return;
            }

            base.OnBeforeCheck(e);
        }

        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            if (this.ReadOnly)
            {
                e.CancelEdit = true;
                return;
            }

            base.OnBeforeLabelEdit(e);
        }

        #endregion
    }
}
