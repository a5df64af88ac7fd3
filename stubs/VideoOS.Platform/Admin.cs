// Stand-in for VideoOS.Platform.Admin: the item nodes that the administration host shows, each
// with the item manager that creates, edits and deletes its items.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Platform.Admin
{
    public enum Category { Hardware }

    public enum ItemsAllowed { Many }

    public class ItemNode
    {
        /// <summary>
        /// Only three arguments are kept here. The SDK's ItemNode keeps the rest as well.
        /// </summary>
        public ItemNode(Guid kind, Guid parentKind, string name, Image image, string namePlural, Image imagePlural,
            Category category, bool includeInExport, ItemsAllowed itemsAllowed, ItemManager itemManager)
        {
            Kind = kind;
            NamePlural = namePlural;
            ItemManager = itemManager;
        }

        public Guid Kind { get; private set; }
        public string NamePlural { get; private set; }
        public ItemManager ItemManager { get; private set; }
    }

    public abstract class ItemManager
    {
        public abstract List<Item> GetItems();
        public abstract Item CreateItem(Item parentItem, FQID suggestedFQID);
        public abstract UserControl GenerateDetailUserControl();
        public abstract void FillUserControl(Item item);
        public abstract void ClearUserControl();
        public abstract bool ValidateAndSaveUserControl();
        public abstract void DeleteItem(Item item);
    }
}
