// Stand-in for the host program that loads the plug-in (the surveillance client and its
// administration side): it sets the environment, loads the configuration store, creates
// RalveRoDefinition, calls Init() and shows in one window what the plug-in handed it.
// Usage: RalveRoHost.exe <Service|SmartClient|Standalone> <store.xml>
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace RalveRoHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            EnvironmentType environment;
            if (args.Length != 2 || !Enum.TryParse(args[0], out environment))
            {
                Console.Error.WriteLine("usage: RalveRoHost.exe <Service|SmartClient|Standalone> <store.xml>");
                return 2;
            }
            EnvironmentManager.Instance.EnvironmentType = environment;
            Configuration.Instance.Load(args[1]);
            PluginDefinition definition = new RalveRo.RalveRoDefinition();
            definition.Init();

            if (environment == EnvironmentType.Standalone)
            {
                foreach (BackgroundPlugin plugin in definition.BackgroundPlugins)
                {
                    plugin.Init();
                    Console.WriteLine("Started " + plugin.Name);
                }
                Console.WriteLine("Press Enter to stop.");
                Console.ReadLine();
                definition.Close();
                return 0;
            }

            Form form = new Form { Text = definition.Name + " " + definition.VersionString + " (" + environment + ")", Size = new Size(1200, 800) };
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            form.Controls.Add(tabs);
            if (environment == EnvironmentType.Service)
            {
                definition.ItemNodes.ForEach(node => tabs.TabPages.Add(ItemNodePage(node)));
            }
            else
            {
                ShowSmartClient(definition, tabs);
            }
            AddPage(tabs, "Help", definition.GenerateUserControl());
            form.FormClosed += (sender, e) => definition.Close();
            Application.Run(form);
            return 0;
        }

        /// <summary>The items of a node in a list, with New, Save and Delete beside the detail control.</summary>
        private static TabPage ItemNodePage(ItemNode node)
        {
            ItemManager manager = node.ItemManager;
            ListBox list = new ListBox { Dock = DockStyle.Left, Width = 250, DisplayMember = "Name" };
            Action<Guid> refill = selected =>
            {
                list.Items.Clear();
                list.Items.AddRange(manager.GetItems().ToArray());
                list.SelectedItem = list.Items.Cast<Item>().FirstOrDefault(i => i.FQID.ObjectId == selected);
            };
            Control detail = manager.GenerateDetailUserControl();
            detail.Dock = DockStyle.Fill;
            list.SelectedIndexChanged += (sender, e) =>
            {
                if (list.SelectedItem == null)
                    manager.ClearUserControl();
                else
                    manager.FillUserControl((Item)list.SelectedItem);
            };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35 };
            AddButton(buttons, "New", () => refill(manager.CreateItem(null, new FQID { ServerId = "localhost", ObjectId = Guid.NewGuid(), Kind = node.Kind }).FQID.ObjectId));
            AddButton(buttons, "Save", () =>
            {
                Item item = (Item)list.SelectedItem;
                if (item == null)
                    return;
                if (manager.ValidateAndSaveUserControl())
                    refill(item.FQID.ObjectId);
                else
                    MessageBox.Show("The item was not saved: check its fields (a name is needed).", node.NamePlural);
            });
            AddButton(buttons, "Delete", () =>
            {
                if (list.SelectedItem != null)
                {
                    manager.DeleteItem((Item)list.SelectedItem);
                    refill(Guid.Empty);
                }
            });
            TabPage page = new TabPage(node.NamePlural);
            page.Controls.AddRange(new Control[] { detail, buttons, list });
            refill(Guid.Empty);
            return page;
        }

        private static void ShowSmartClient(PluginDefinition definition, TabControl tabs)
        {
            HashSet<Guid> placed = new HashSet<Guid>();
            foreach (WorkSpacePlugin workSpace in definition.WorkSpacePlugins)
            {
                workSpace.Init();
                ViewAndLayoutItem view = workSpace.ViewAndLayoutItem;
                TabPage page = new TabPage(workSpace.Name) { Tag = workSpace };
                for (int i = 0; i < view.Layout.Length; i++)
                {
                    Control slot = Slot(definition, view, i);
                    slot.Tag = view.Layout[i];
                    page.Controls.Add(slot);
                    placed.Add(view.ViewItemId(i));
                }
                // Slots are drawn from the layout's 1000 x 1000 space scaled to the page.
                page.Resize += (sender, e) =>
                {
                    foreach (Control slot in page.Controls)
                    {
                        Rectangle r = (Rectangle)slot.Tag;
                        Size size = page.ClientSize;
                        slot.SetBounds(r.X * size.Width / 1000, r.Y * size.Height / 1000, r.Width * size.Width / 1000, r.Height * size.Height / 1000);
                    }
                };
                tabs.TabPages.Add(page);
            }
            tabs.SelectedIndexChanged += (sender, e) =>
            {
                WorkSpacePlugin shown = tabs.SelectedTab?.Tag as WorkSpacePlugin;
                if (shown != null)
                {
                    EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.ShownWorkSpaceChangedIndication,
                        new Item(new FQID { ObjectId = shown.Id }, shown.Name)));
                }
            };

            FlowLayoutPanel setup = new FlowLayoutPanel { AutoScroll = true };
            foreach (ViewItemPlugin plugin in definition.ViewItemPlugins.Where(p => !placed.Contains(p.Id)))
            {
                ViewItemManager manager = plugin.GenerateViewItemManager();
                manager.LoadProperties();
                setup.Controls.Add(Group(plugin.Name, manager.GenerateViewItemUserControl(), manager.GeneratePropertiesUserControl()));
            }
            AddPage(tabs, "View items", setup);

            FlowLayoutPanel live = new FlowLayoutPanel();
            foreach (SidePanelPlugin plugin in definition.SidePanelPlugins.Where(p => p.SidePanelPlaceDefinitions.Any(d => d.WorkSpaceId == ClientControl.LiveBuildInWorkSpaceId)))
            {
                plugin.Init();
                live.Controls.Add(Group(plugin.Name, plugin.GenerateUserControl()));
            }
            AddPage(tabs, "Live", live);

            FlowLayoutPanel options = new FlowLayoutPanel();
            foreach (OptionsDialogPlugin plugin in definition.OptionsDialogPlugins)
            {
                plugin.Init();
                Button save = new Button { Text = "Save", Dock = DockStyle.Bottom };
                save.Click += (sender, e) => MessageBox.Show(plugin.SaveChanges() ? "Saved." : plugin.GetLastSaveError(), plugin.Name);
                options.Controls.Add(Group(plugin.Name, plugin.GenerateUserControl(), save));
            }
            AddPage(tabs, "Options", options);
        }

        /// <summary>A camera slot names its camera; a plugin slot holds its view item manager's control.</summary>
        private static Control Slot(PluginDefinition definition, ViewAndLayoutItem view, int index)
        {
            Guid id = view.ViewItemId(index);
            ViewItemPlugin plugin = definition.ViewItemPlugins.FirstOrDefault(p => p.Id == id);
            if (plugin != null)
            {
                ViewItemManager manager = plugin.GenerateViewItemManager();
                manager.LoadProperties();
                return manager.GenerateViewItemUserControl();
            }
            string text = "(empty)";
            if (id == ViewAndLayoutItem.CameraBuiltinId)
            {
                Item camera = Configuration.Instance.GetItemsByKind(Kind.Camera).FirstOrDefault(c => "CameraId=" + c.FQID.ObjectId == view.ViewItemConfigurationString(index));
                text = "Camera: " + (camera == null ? view.ViewItemConfigurationString(index) : camera.Name);
            }
            return new Label { Text = text, TextAlign = ContentAlignment.MiddleCenter, BorderStyle = BorderStyle.FixedSingle, BackColor = Color.DimGray, ForeColor = Color.White };
        }

        private static GroupBox Group(string title, params Control[] controls)
        {
            GroupBox group = new GroupBox { Text = title, Size = new Size(360, 260) };
            foreach (Control control in controls.Reverse())
            {
                control.Dock = control is Button ? DockStyle.Bottom : DockStyle.Top;
                group.Controls.Add(control);
            }
            return group;
        }

        private static void AddPage(TabControl tabs, string title, Control content)
        {
            content.Dock = DockStyle.Fill;
            TabPage page = new TabPage(title);
            page.Controls.Add(content);
            tabs.TabPages.Add(page);
        }

        private static void AddButton(FlowLayoutPanel buttons, string text, Action action)
        {
            Button button = new Button { Text = text };
            button.Click += (sender, e) => action();
            buttons.Controls.Add(button);
        }
    }
}
