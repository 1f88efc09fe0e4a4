using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace TALMEBEX.Infrastructure.Control
{
    /// <summary>
    /// How one level of a bound WIC tree is built from the data: the text and value members of
    /// its items, the look of their nodes, and the relations (list properties of an item) that
    /// give the next level's items, each shown with the child group of the same Category.
    /// </summary>
    public class TreeViewGroup
    {
        private readonly TreeViewGroupCollection _groups = new TreeViewGroupCollection();
        private readonly RelationCollection _relations = new RelationCollection();

        /// <summary>Name of the group (for a top group, the MappingName that selects it).</summary>
        public string Name { get; set; }

        /// <summary>The level's category; the nodes built from this group carry it.</summary>
        public string Category { get; set; }

        /// <summary>Whether the nodes of this level can be checked.</summary>
        public bool CheckBox { get; set; }

        /// <summary>Font of the nodes of this level (null: the tree's).</summary>
        public Font Font { get; set; }

        /// <summary>Text colour of the nodes of this level (empty: the tree's).</summary>
        public Color foreColor { get; set; }

        /// <summary>Property of an item shown as its node's text.</summary>
        public string DisplayMember { get; set; }

        /// <summary>Property of an item that identifies it.</summary>
        public string ValueMember { get; set; }

        /// <summary>
        /// For a WICTreeView: list property of an item holding its child items, which are shown
        /// with the tree's own DisplayMember and ValueMember.
        /// </summary>
        public string RelationName { get; set; }

        /// <summary>The groups of the next level.</summary>
        public TreeViewGroupCollection Groups
        {
            get { return this._groups; }
        }

        /// <summary>The relations that give the next level's items.</summary>
        public RelationCollection Relations
        {
            get { return this._relations; }
        }

        /// <summary>
        /// The value of the named property of an item (null for a null item, name or missing
        /// property).
        /// </summary>
        public static object GetMemberValue(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member))
            {
                return null;
            }

            PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find(member, true);
            return property == null ? null : property.GetValue(item);
        }

        /// <summary>
        /// The text of an item for the member: the member's value as text, or the item's own text
        /// when no member is named.
        /// </summary>
        public static string GetMemberText(object item, string member)
        {
            if (item == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(member))
            {
                return Convert.ToString(item);
            }

            return Convert.ToString(GetMemberValue(item, member));
        }
    }

    /// <summary>
    /// Groups of one level of a WIC tree.
    /// </summary>
    public class TreeViewGroupCollection : Collection<TreeViewGroup>
    {
        /// <summary>The group with the name (null when none).</summary>
        public TreeViewGroup FindByName(string name)
        {
            foreach (TreeViewGroup group in this)
            {
                if (string.Equals(group.Name, name, StringComparison.Ordinal))
                {
                    return group;
                }
            }

            return null;
        }

        /// <summary>The group of the category (null when none).</summary>
        public TreeViewGroup FindByCategory(string category)
        {
            foreach (TreeViewGroup group in this)
            {
                if (string.Equals(Normalize(group.Category), Normalize(category), StringComparison.Ordinal))
                {
                    return group;
                }
            }

            return null;
        }

        internal static string Normalize(string category)
        {
            return category == null ? string.Empty : category.Trim();
        }
    }

    /// <summary>
    /// A list property of an item (Name) whose entries are the next level's items, shown with
    /// the child group of the same Category.
    /// </summary>
    public class Relation
    {
        public string Name { get; set; }

        public string Category { get; set; }
    }

    /// <summary>
    /// Relations of a tree group.
    /// </summary>
    public class RelationCollection : Collection<Relation>
    {
    }
}
