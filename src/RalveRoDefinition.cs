/*
 * Registers the plugin's components with the video platform and chooses them by the environment
 * the code runs in. A static constructor loads two embedded images that serve as the tree node
 * image and the plugin icon. Init records the message IDs, adds the hardware item node in the
 * service environment, and stops if the reserved license has expired. Otherwise the smart client
 * gets a side panel, an options page, a view item and, for each configured item, a workspace with
 * its own browser view item, while the standalone environment gets a background plugin. The
 * getters hand these lists to the platform, and Close disposes the workspace browsers before it
 * shuts down CEF.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using RalveRo.Admin;
using RalveRo.Background;
using RalveRo.Client;
using CefSharp;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.License;
using ItemNode = VideoOS.Platform.Admin.ItemNode;

namespace RalveRo
{
    public class RalveRoDefinition : PluginDefinition
    {
        /// <summary>
        /// Message ID strings that Init registers through PluginDefinedMessageIds; anything that
        /// sends or receives these messages must use the same strings.
        /// </summary>
        internal static string SpotterConfigMessageID = "RalveRo.ConfigChange";
        internal static string SpotterMessageID = "RalveRo.BackgrounMessage";
        internal static string SpotterClientMessageID = "RalveRo.ClientMessage";
        private static Image _treeNodeImage;
        private static Image _topTreeNodeImage;
        /// <summary>
        /// Filled only in the smart client, from the configurations of RalveRoKind items under this
        /// plugin; in other environments it stays null.
        /// </summary>
        private List<Item> _configItems;

        /// <summary>
        /// Identifies the plugin. Init also uses it for the reserved license lookup and for reading
        /// item configurations.
        /// </summary>
        internal static Guid RalveRoPluginId = new Guid("17b00479-69f0-42b6-99a2-0ef9a4da75a9");
        /// <summary>
        /// Kind of the configurable hardware items; it is used both for the item node and for
        /// reading their configurations.
        /// </summary>
        internal static Guid RalveRoKind = new Guid("de508bb5-94d4-4bff-85b3-420683f2f3fd");
        /// <summary>
        /// Returned by RalveRoSidePanelPlugin.Id.
        /// </summary>
        internal static Guid RalveRoSidePanel = new Guid("487d40a9-345c-4664-a8c5-db46fe757884");
        internal static Guid RalveRoViewItemPlugin = new Guid("495a6602-e597-47c0-aac9-73b6ee8d7366");
        /// <summary>
        /// Returned by RalveRoOptionsDialogPlugin.Id.
        /// </summary>
        internal static Guid RalveRoOptionsDialog = new Guid("443dd957-1486-466c-8e2b-4c3e239008e9");
        internal static Guid RalveRoBackgroundPlugin = new Guid("9468d47d-df89-4a16-9537-2d211aaf5b91");

        /// <summary>
        /// First entry of RalveRoWorkSpacePluginIds, so the first configured item gets this
        /// workspace ID.
        /// </summary>
        internal static Guid RalveRoWorkSpacePluginId = new Guid("5e077740-2c89-4707-99f8-99f66428fc5f");
        /// <summary>
        /// The workspace ID at index i pairs with the view item ID at the same index in
        /// RalveRoWorkSpaceViewItemPluginIds. This array has 41 entries, and its length alone caps
        /// how many configured items get a workspace. Items beyond that are ignored.
        /// </summary>
        internal static Guid[] RalveRoWorkSpacePluginIds = { RalveRoWorkSpacePluginId, new Guid("d2dffc46-ce63-447d-a300-b4035fa4dc52"),
        new Guid("12118d4e-773e-4ff7-88de-280b3c9099de"), new Guid("4f7d0ac7-91ac-4e4c-97ad-eaeac06076cd"),
        new Guid("01f2dabe-1dc6-4cda-8cbd-aec040ea597a"), new Guid("11ac2829-8674-45dd-a02a-6589f91078c7"),
        new Guid("3d46de36-aef2-4282-a0c3-5cb0b64c4ef1"), new Guid("c42c2ec4-fce7-40fb-a51d-0bbb2ee5f11c"),
        new Guid("afdb2406-a40b-4a6d-a7ee-cfff139f6bb8"), new Guid("a66d8f06-a647-4fa1-b160-039dd2838528"),
        new Guid("5e408192-3ced-44bd-91e2-67b29b1a285b"), new Guid("b25ae8db-48ba-4f46-bfa4-f1e4dc22ddb1"),
        new Guid("71bfa8cd-9de7-4931-9661-8e0869475de3"), new Guid("47b91a17-1cdb-4e10-81f2-286ae5db4181"),
        new Guid("0d1995b2-131a-4681-8769-4f35241677df"), new Guid("a0b6c136-28f1-45e9-8ab3-cbf02a6cdde7"),
        new Guid("a87c05de-58d2-496d-a1f9-dda00d3c9380"), new Guid("2cb16a1d-6b01-4ca4-9571-3e3e7de33164"),
        new Guid("3035a3f8-8ea4-49ba-85b5-452a08f67c66"), new Guid("799603be-67b2-490b-87b0-e80d899f85bb"),
        new Guid("d9f983ce-03b6-41fd-b25c-2d9f96e83366"), new Guid("01f63ffc-2c68-4996-b4ef-ffcf830f0d6d"),
        new Guid("331a037a-187d-4401-a4b0-40e91f530911"), new Guid("4d880871-201a-44c8-8ed9-42864ffaa0fe"),
        new Guid("0cacd7e3-f823-4114-95e9-fff441a4daf9"), new Guid("8139ce5d-d34a-4845-bb5e-0c8f75255939"),
        new Guid("eaa5d72a-6272-44fc-9805-df0d6679d730"), new Guid("e597d779-eae3-4049-b010-b72a80e85ecd"),
        new Guid("2215495c-5407-4c2d-ba64-18b153bd4ace"), new Guid("40a34b9f-7cdf-49fa-96cd-dbe7818a9051"),
        new Guid("5ae1b188-cc6d-4a63-a40d-d2f21e3b4a1c"), new Guid("c4de8b0d-2f0d-4db8-8466-c3d930fc45bb"),
        new Guid("ccafbecc-3895-4069-9661-9ec1ff4796e7"), new Guid("62ad2c03-f213-4016-b715-f921af6ef2d7"),
        new Guid("46dc9b66-b2f3-4497-b163-8e8099470764"), new Guid("0accd125-ccdb-4c0c-97d0-0acee8d5b9e0"),
        new Guid("8cd92263-1cca-4dec-8fa3-415c55c77164"), new Guid("c2f909b9-cdad-4c06-8f61-a9201e3d38d9"),
        new Guid("3dcb85d5-0909-4590-b776-d4a01ac911d2"), new Guid("3e77810f-5e4a-41a4-a996-e8c1ebc86dab"),
        new Guid("7e51d8e0-467c-4e5b-a962-f62c4c64c228") };

        /// <summary>
        /// First entry of RalveRoWorkSpaceViewItemPluginIds, so the first configured item gets this
        /// view item ID.
        /// </summary>
        internal static Guid RalveRoWorkSpaceViewItemPluginId = new Guid("814b5143-6be3-44aa-899f-58204044b33d");
        /// <summary>
        /// Needs at least as many entries as RalveRoWorkSpacePluginIds, because Init indexes both
        /// arrays with the same counter and stops only at the length of the workspace array.
        /// </summary>
        internal static Guid[] RalveRoWorkSpaceViewItemPluginIds = { RalveRoWorkSpaceViewItemPluginId,
        new Guid("f2845c3b-b95b-406c-b36f-25a4672e3e13"), new Guid("4e3199ca-e8cb-4ed2-96c4-f945dd06975b"), new Guid("66573870-fb06-4ea6-a7ae-1583dc813ecd"),
        new Guid("f857331c-1a52-4c31-a920-795a1164cc83"), new Guid("c9974489-8b1d-41fd-8278-4dfbd75a41bc"), new Guid("1458f473-f166-4fbb-af73-d114eb038d23"),
        new Guid("9a4ca97e-7c97-4ef6-af23-f9009dcaf993"), new Guid("30886cf6-6c8c-44d8-bbbe-fe2c7a7aab4c"), new Guid("993eb3e7-bc5b-40f9-ba1d-00c9ec08c44b"),
        new Guid("7b48d547-7527-4208-bdd4-40ad3d04c3fb"), new Guid("2ca3ae02-96e1-4991-a9ff-90dccdf0ea27"), new Guid("bbd38b99-dc90-4358-9284-bbd82bf5e136"),
        new Guid("b6969ce2-3fbb-4de0-be85-01f4ae6e25a3"), new Guid("1315600d-ed31-47e1-9631-8d5b2878fa83"), new Guid("9eb562d2-05d3-48bb-a5ae-7802e867a2d8"),
        new Guid("259c66ca-478e-4c5a-a2f2-82939cf420be"), new Guid("d77019b5-8c55-47e8-a89a-f6a7ff5e304a"), new Guid("df10b409-b38c-42dd-a8b7-320269d36262"),
        new Guid("e05ed6e8-d7f9-4f62-a1bb-2abf67284275"), new Guid("37d09e53-932c-4285-abce-9718bb2b23ba"), new Guid("086ca4f5-ac80-4035-8624-c20cc9e0f24e"),
        new Guid("b55145d8-f7a5-4806-a5e7-79d326bd7f05"), new Guid("8cee8464-2ba4-4a0b-8816-d14d5b3d753d"), new Guid("bb12d78a-a797-42cd-a893-edeb6e8653c4"),
        new Guid("a6b92614-80ff-41f3-b924-10313cde560b"), new Guid("0e3e85a4-b0c7-4705-90f3-6ca29f5ff40b"), new Guid("8464ffe9-ad37-45d2-a4eb-c8401f58e70a"),
        new Guid("8071472f-9f65-41cb-b450-39d908c1ab52"), new Guid("2e20f835-0151-48b3-9301-42618b474850"), new Guid("1de1d1c1-9e3b-4ddc-8213-1bbc7db14010"),
        new Guid("300b1dfc-4f49-49dc-b690-26eeedd8e9fc"), new Guid("474be68a-4495-48a9-a675-ab3edb9ee2bb"), new Guid("da348a56-4f14-4ce4-9d4f-04d43d277b0c"),
        new Guid("23ef1390-23df-4280-b5c8-f7010a2f2707"), new Guid("fb75d74c-02c7-4170-a408-86b26ffcd18d"), new Guid("7c8778e1-83fb-4357-86b3-d261b37f58e7"),
        new Guid("4f9e5c6a-1023-4097-9ffa-53d3fe89dc80"), new Guid("535e5ec4-1fe4-4ed4-82f1-75f6663bfde5"), new Guid("d99faeb2-3397-4b2e-8c63-c0cb07715e82"),
        new Guid("160e2768-7766-4786-9e2e-f22ee6c6a774") };

        /// <summary>
        /// License ID that Init passes, together with RalveRoPluginId, to the reserved license
        /// lookup.
        /// </summary>
        internal static string ServerLicenseId = "RalveRo-NIOSiteLicense";

        /// <summary>
        /// The component lists start empty, and Init fills them according to the environment. The
        /// platform reads each one through its matching property, so a list that Init does not fill
        /// stays empty.
        /// </summary>
        private List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();

        private List<OptionsDialogPlugin> _optionsDialogPlugins =
            new List<OptionsDialogPlugin>();

        private List<ViewItemPlugin> _viewItemPlugins = new List<ViewItemPlugin>();
        /// <summary>
        /// Kept as the concrete type so that each entry can be handed to its workspace;
        /// ViewItemPlugins merges these into a new list with _viewItemPlugins on every read.
        /// </summary>
        private List<RalveRoWorkSpaceViewItemPlugin> _workSpaceViewItemPlugins = new List<RalveRoWorkSpaceViewItemPlugin>();
        private List<ItemNode> _itemNodes = new List<ItemNode>();
        private List<SidePanelPlugin> _sidePanelPlugins = new List<SidePanelPlugin>();
        private List<String> _messageIdStrings = new List<string>();
        /// <summary>
        /// Returned by SecurityActions, whose setter ignores any assigned value.
        /// </summary>
        private List<SecurityAction> _securityActions = new List<SecurityAction>();
        private List<WorkSpacePlugin> _workSpacePlugins = new List<WorkSpacePlugin>();

        /// <summary>
        /// Runs once, before the class is first used. Resource names are built as the assembly name
        /// plus .Resources. plus the file name, and a missing resource leaves its image null, so
        /// TreeNodeImage and Icon can return null.
        /// </summary>
        static RalveRoDefinition()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string assemblyName = assembly.GetName().Name;

            Stream treeNodeImageStream = assembly.GetManifestResourceStream(assemblyName + ".Resources.RalveRo.bmp");
            if (treeNodeImageStream != null)
            {
                _treeNodeImage = Image.FromStream(treeNodeImageStream);
            }

            Stream topTreeNodeImageStream = assembly.GetManifestResourceStream(assemblyName + ".Resources.Server.png");
            if (topTreeNodeImageStream != null)
            {
                _topTreeNodeImage = Image.FromStream(topTreeNodeImageStream);
            }
        }

        internal static Image TreeNodeImage
        {
            get { return _treeNodeImage; }
        }

        /// <summary>
        /// The order of steps matters. The message IDs and the service item node are added before
        /// the license check, so they stay registered even when the license has expired, while
        /// every smart client and standalone component is added after the check.
        /// </summary>
        public override void Init()
        {
            LicenseInformation licenseInformation =
                EnvironmentManager.Instance.LicenseManager.ReservedLicenseManager.GetLicenseInformation(
                    RalveRoPluginId, ServerLicenseId);

            _messageIdStrings.Add(SpotterClientMessageID);
            _messageIdStrings.Add(SpotterConfigMessageID);
            _messageIdStrings.Add(SpotterMessageID);

            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service)
            {
                _itemNodes.Add(new ItemNode(RalveRoKind, Guid.Empty,
                                             "RalveRo", _treeNodeImage,
                                             "RalveRo NIO", _treeNodeImage,
                                             Category.Hardware,
                                             true, ItemsAllowed.Many,
                                             new RalveRoItemManager(RalveRoKind)));
            }

            // A license counts as expired only if it is found, its expiry year is not 9999 and its
            // expiry is earlier than the current UTC time. For example, an expiry dated in year
            // 9999 always skips the check.
            if ((licenseInformation != null) && (licenseInformation.Expire.Year != 9999) && (licenseInformation.Expire < DateTime.UtcNow))
            {
                // The notice box is shown only in the service and smart client environments; the
                // standalone environment returns without it.
                if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service || EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient)
                {
                    MessageBox.Show("License expired on " + licenseInformation.Expire.ToLongDateString(), "RalveRo License Notice", MessageBoxButtons.OK);
                }
                // Returning here skips all later registration, so an expired license leaves the
                // smart client and standalone component lists empty.
                return;
            }

            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient)
            {
                _sidePanelPlugins.Add(new RalveRoSidePanelPlugin());
                _optionsDialogPlugins.Add(new RalveRoOptionsDialogPlugin());
                _viewItemPlugins.Add(new RalveRoViewItemPlugin());

                _configItems =
                    Configuration.Instance.GetItemConfigurations(RalveRoPluginId, null, RalveRoKind);

                // The same counter indexes both GUID arrays and _workSpaceViewItemPlugins, and the
                // break ends the loop at the length of the workspace array.
                int i = 0;
                foreach (Item item in _configItems)
                {
                    if (i == RalveRoWorkSpacePluginIds.Length)
                        break;

                    // An item without an IP property, or with an empty one, still gets a view
                    // item, with an empty address, so every item up to the cap gets a workspace.
                    if (item.Properties.ContainsKey("IP") && !string.IsNullOrEmpty(item.Properties["IP"]))
                    {
                        _workSpaceViewItemPlugins.Add(new RalveRoWorkSpaceViewItemPlugin(item.Properties["IP"], RalveRoWorkSpaceViewItemPluginIds[i], item.Properties["Password"], item.Properties["User"],item.Name));
                    }
                    else
                    {
                        _workSpaceViewItemPlugins.Add(new RalveRoWorkSpaceViewItemPlugin("", RalveRoWorkSpaceViewItemPluginIds[i], item.Properties["Password"], item.Properties["User"],item.Name));
                    }

                    // Exactly one view item is added on each pass, so _workSpaceViewItemPlugins[i]
                    // is the one just created. Each workspace therefore gets its item, the
                    // workspace ID at i and its paired view item.
                    _workSpacePlugins.Add(new RalveRoWorkSpacePlugin(item, RalveRoWorkSpacePluginIds[i], _workSpaceViewItemPlugins[i]));
                    ++i;
                }

            }

            // Only the standalone environment gets the background plugin, and only if the license
            // check above did not return.
            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Standalone)
            {
                _backgroundPlugins.Add(
                    new RalveRoBackgroundPlugin());
            }


        }



        public override void Close()
        {
            // Every browser is disposed before Cef.Shutdown, as CefSharp requires. The cast holds
            // because Init adds only RalveRoWorkSpacePlugin instances.
            foreach (var item in _workSpacePlugins)
            {
                ((RalveRoWorkSpacePlugin)item)._spotterWorkSpaceViewItem._workSpaceViewItemManager._workSpaceViewItemUserControl.browser.Dispose();
            }

            // With an expired license, or outside the smart client, _workSpacePlugins is empty, so
            // the loop above does nothing and only the shutdown and the clearing of these lists
            // run.
            CefSharp.Cef.Shutdown();
            _itemNodes.Clear();
            _workSpaceViewItemPlugins.Clear();
            _backgroundPlugins.Clear();
            _workSpacePlugins.Clear();
        }

        public override List<string> PluginDefinedMessageIds
        {
            get { return _messageIdStrings; }
        }

        public override List<SecurityAction> SecurityActions
        {
            get { return _securityActions; }
            set { }
        }

        public override Guid Id
        {
            get { return RalveRoPluginId; }
        }

        public override Guid SharedNodeId
        {
            get { return Guid.Empty; }
        }

        public override string Name
        {
            get { return "RalveRo"; }
        }

        public override string Manufacturer
        {
            get { return "Northwind Systems Inc."; }
        }

        public override string VersionString
        {
            get { return "1.9.16.0"; }
        }

        /// <summary>
        /// The image loaded from Server.png in the static constructor, or null if that resource is
        /// missing.
        /// </summary>
        public override Image Icon
        {
            get { return _topTreeNodeImage; }
        }

        public override List<ItemNode> ItemNodes
        {
            get { return _itemNodes; }
        }

        private System.Windows.Forms.UserControl _treeNodeInfoUserControl;

        /// <summary>
        /// Each call creates a new HelpPage, and the field keeps only the most recent one.
        /// </summary>
        public override UserControl GenerateUserControl()
        {
            _treeNodeInfoUserControl = new HelpPage();
            return _treeNodeInfoUserControl;
        }

        public override bool UserControlFillEntirePanel
        {
            get { return false; }
        }

        /// <summary>
        /// Read from RalveRoLicenseHandler each time the property is accessed.
        /// </summary>
        public override Collection<LicenseInformation> PluginLicenseRequest
        {
            get { return RalveRoLicenseHandler.GetLicenseInformations(); }
        }

        public override List<ViewItemPlugin> ViewItemPlugins
        {
            get
            {
                // The plugins are copied into a new list on each read because a
                // List<RalveRoWorkSpaceViewItemPlugin> cannot be returned as a
                // List<ViewItemPlugin>.
                List<ViewItemPlugin> list = new List<ViewItemPlugin>(_viewItemPlugins);
                foreach (var workSpaceViewItemPlugin in _workSpaceViewItemPlugins)
                {
                    list.Add(workSpaceViewItemPlugin);
                }
                // The fixed view item plugins come first, followed by one workspace view item per
                // configured item, in the order that Init created them.
                return list;
            }
        }

        public override List<OptionsDialogPlugin> OptionsDialogPlugins
        {
            get { return _optionsDialogPlugins; }
        }

        public override List<SidePanelPlugin> SidePanelPlugins
        {
            get { return _sidePanelPlugins; }
        }

        public override List<WorkSpacePlugin> WorkSpacePlugins
        {
            get { return _workSpacePlugins; }
        }

        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get { return _backgroundPlugins; }
        }
    }
}
