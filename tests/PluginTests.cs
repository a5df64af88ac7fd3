/*
 * Checks what the plug-in definition offers in each host environment and how its Smart Client
 * parts behave. Each test adds NIO items with Store.Nio before Store.Init sets the environment and
 * starts a new definition. In the Smart Client each NIO item gives a workspace plug-in and a web
 * view item plug-in, and layouts are read after a workspace's Init and Close. The service gives
 * the item node and Standalone the background plug-in.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RalveRo.Admin;
using RalveRo.Background;
using RalveRo.Client;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using Xunit;

namespace RalveRo.Tests
{
    public class PluginTests
    {
        public PluginTests()
        {
            // xUnit builds a new instance for each test, so each test starts with the six cameras
            // and no NIO item.
            Store.New();
        }

        [Fact]
        public void SmartClientGivesOneWorkSpaceAndWebViewPerNioItem()
        {
            // A has slot 1 for Cameras[0], none for Cameras[1] and slot 3 for Cameras[2].
            Store.Nio("A", "http://127.0.0.1:1", "1", "", "3");
            // B has an empty IP and a slot for each of the six cameras, but two of them give no
            // camera cell: 12 lies beyond B's ten cells, and x is not a number.
            Store.Nio("B", "", "1", "2", "12", "x", "9", "5");

            RalveRoDefinition definition = Store.Init(EnvironmentType.SmartClient);

            // Ids go out in store order, so A gets the first workspace and web view id and B gets
            // the second.
            Assert.Equal(new[] { RalveRoDefinition.RalveRoWorkSpacePluginIds[0], RalveRoDefinition.RalveRoWorkSpacePluginIds[1] },
                definition.WorkSpacePlugins.Select(w => w.Id));
            Assert.Equal(new[] { RalveRoDefinition.RalveRoWorkSpaceViewItemPluginIds[0], RalveRoDefinition.RalveRoWorkSpaceViewItemPluginIds[1] },
                definition.ViewItemPlugins.OfType<RalveRoWorkSpaceViewItemPlugin>().Select(v => v.Id));

            ViewAndLayoutItem a = InitWorkSpace(definition, 0);
            // Slots are one-based: slot 1 gives cell 0 and slot 3 gives cell 2. Cell 1 gets no
            // camera because Cameras[1] has no slot, and cell 5, the last of six, holds A's web
            // view.
            Assert.Equal(6, a.Layout.Length);
            Assert.Equal(RalveRoDefinition.RalveRoWorkSpaceViewItemPluginIds[0], a.ViewItemId(5));
            Assert.Equal("CameraId=" + Store.Cameras[0].FQID.ObjectId, a.ViewItemConfigurationString(0));
            Assert.Equal(Guid.Empty, a.ViewItemId(1));
            Assert.Equal("CameraId=" + Store.Cameras[2].FQID.ObjectId, a.ViewItemConfigurationString(2));

            ViewAndLayoutItem b = InitWorkSpace(definition, 1);
            Assert.Equal(10, b.Layout.Length);
            Assert.Equal(Guid.Empty, b.ViewItemId(9));
            // The camera cells come from slot 1 of Cameras[0], slot 2 of Cameras[1], slot 5 of
            // Cameras[5] and slot 9 of Cameras[4].
            Assert.Equal(new[] { 0, 1, 4, 8 }, Enumerable.Range(0, 10).Where(i => b.ViewItemId(i) == ViewAndLayoutItem.CameraBuiltinId));
            Assert.Equal("CameraId=" + Store.Cameras[4].FQID.ObjectId, b.ViewItemConfigurationString(8));

            // Close drops the workspace plug-ins that Init made.
            definition.Close();
            Assert.Empty(definition.WorkSpacePlugins);
        }

        [Fact]
        public void EachViewItemGetsAWorkSpaceManagerAndWebViewOfItsOwn()
        {
            Store.Nio("A", "");
            ViewItemPlugin plugin = Store.Init(EnvironmentType.SmartClient).ViewItemPlugins.OfType<RalveRoWorkSpaceViewItemPlugin>().Single();
            RalveRoWorkSpaceViewItemManager first = (RalveRoWorkSpaceViewItemManager)plugin.GenerateViewItemManager();
            RalveRoWorkSpaceViewItemManager second = (RalveRoWorkSpaceViewItemManager)plugin.GenerateViewItemManager();
            first.SelectedItemId = Guid.NewGuid();
            Assert.Equal(Guid.Empty, second.SelectedItemId);

            ViewItemUserControl shown = first.GenerateViewItemUserControl();
            new Panel().Controls.Add(shown);
            // A new control comes back even while the earlier one is parented, and disposing one
            // control leaves the next one untouched.
            ViewItemUserControl again = first.GenerateViewItemUserControl();
            Assert.NotSame(shown, again);
            again.Dispose();
            Assert.False(first.GenerateViewItemUserControl().IsDisposed);
        }

        [Fact]
        public void OnlyCameraSlotsAreSavedWhenAViewItemChanges()
        {
            Store.Nio("A", "http://127.0.0.1:1", "2");
            WorkSpacePlugin workSpace = Store.Init(EnvironmentType.SmartClient).WorkSpacePlugins[0];
            workSpace.Init();

            // Cell 1 holds Cameras[0] through its slot 2, and cell 5 holds no camera. Only cell 1
            // is written, under the key Camera plus the cell index.
            workSpace.ViewItemConfigurationModified(1);
            workSpace.ViewItemConfigurationModified(5);

            workSpace.LoadProperties(true);
            Assert.Equal("CameraId=" + Store.Cameras[0].FQID.ObjectId, workSpace.GetProperty("Camera1"));
            Assert.Null(workSpace.GetProperty("Camera5"));
        }

        [Fact]
        public void ShowingTheWorkSpaceClearsItsNotification()
        {
            Store.Nio("A", "");
            Store.Nio("B", "");
            RalveRoDefinition definition = Store.Init(EnvironmentType.SmartClient);
            // Each workspace is initialised before the message is sent, and each is given a
            // notification to clear.
            definition.WorkSpacePlugins.ForEach(w => { w.Init(); w.Notification = "new"; });

            // The shown workspace is named by an item whose ObjectId is the workspace plug-in's
            // Id; only B's workspace matches it.
            Item shown = new Item(new FQID { ObjectId = definition.WorkSpacePlugins[1].Id }, "B");
            // EnvironmentManager calls each receiver registered for this id before SendMessage
            // returns, so the results can be checked right after.
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.ShownWorkSpaceChangedIndication, shown));

            Assert.Equal("new", definition.WorkSpacePlugins[0].Notification);
            Assert.Null(definition.WorkSpacePlugins[1].Notification);
            // EnvironmentManager.Instance is shared by all tests, so the workspaces are closed
            // before this test ends.
            definition.WorkSpacePlugins.ForEach(w => w.Close());
        }

        [Fact]
        public void SmartClientRegistersSidePanelOptionsPageAndViewItem()
        {
            RalveRoDefinition definition = Store.Init(EnvironmentType.SmartClient);

            // With no NIO item, the Smart Client still gives one side panel, one options page and
            // only the NIO-choosing view item. The side panel is placed on the built-in Live
            // workspace, in its normal state only.
            SidePanelPlaceDefinition place = Assert.Single(Assert.Single(definition.SidePanelPlugins).SidePanelPlaceDefinitions);
            Assert.Equal(ClientControl.LiveBuildInWorkSpaceId, place.WorkSpaceId);
            Assert.Equal(WorkSpaceState.Normal, Assert.Single(place.WorkSpaceStates));
            Assert.IsType<RalveRoOptionsDialogUserControl>(Assert.Single(definition.OptionsDialogPlugins).GenerateUserControl());
            Assert.Equal(RalveRoDefinition.RalveRoViewItemPlugin, Assert.Single(definition.ViewItemPlugins).Id);
            Assert.Empty(definition.ItemNodes);
            Assert.Empty(definition.BackgroundPlugins);
        }

        [Fact]
        public void ViewItemKeepsTheNioChosenInItsProperties()
        {
            Store.Nio("A", "");
            Item b = Store.Nio("B", "");
            ViewItemPlugin plugin = Store.Init(EnvironmentType.SmartClient).ViewItemPlugins[0];
            ViewItemManager manager = plugin.GenerateViewItemManager();
            manager.LoadProperties();

            ComboBox comboBox = manager.GeneratePropertiesUserControl().Controls.OfType<ComboBox>().Single();
            // Index 1 is B, since the list follows store order. The choice is kept without an
            // explicit save, as the next manager shows.
            comboBox.SelectedIndex = 1;
            Assert.Equal("B", ((RalveRoViewItemManager)manager).SelectedItemName);

            ViewItemManager restored = plugin.GenerateViewItemManager();
            restored.LoadProperties();
            Assert.Equal(b.FQID.ObjectId, ((RalveRoViewItemManager)restored).SelectedItemId);
            Assert.Equal("B", restored.GenerateViewItemUserControl().Controls[0].Text);
            Assert.Equal(1, restored.GeneratePropertiesUserControl().Controls.OfType<ComboBox>().Single().SelectedIndex);

            // With B deleted, the stored id points at no item, and the name comes back null
            // instead of throwing.
            Configuration.Instance.DeleteItemConfiguration(RalveRoDefinition.RalveRoPluginId, b);
            ViewItemManager orphan = plugin.GenerateViewItemManager();
            orphan.LoadProperties();
            Assert.Null(((RalveRoViewItemManager)orphan).SelectedItemName);
        }

        [Fact]
        public void ServiceGivesTheNioItemNodeAndStandaloneTheBackgroundPlugin()
        {
            RalveRoDefinition service = Store.Init(EnvironmentType.Service);
            Assert.IsType<RalveRoItemManager>(Assert.Single(service.ItemNodes).ItemManager);
            Assert.IsType<HelpPage>(service.GenerateUserControl());
            Assert.Empty(service.WorkSpacePlugins);

            RalveRoDefinition standalone = Store.Init(EnvironmentType.Standalone);
            Assert.Equal(RalveRoDefinition.RalveRoBackgroundPlugin, Assert.IsType<RalveRoBackgroundPlugin>(Assert.Single(standalone.BackgroundPlugins)).Id);
            Assert.Empty(standalone.ItemNodes);
            Assert.Equal(3, standalone.PluginDefinedMessageIds.Count);
        }

        [Fact]
        public void LicenceRequestAsksForTheNioSiteLicence()
        {
            // PluginLicenseRequest is read on a fresh definition without Init.
            var licence = Assert.Single(new RalveRoDefinition().PluginLicenseRequest);
            Assert.Equal(RalveRoDefinition.RalveRoPluginId, licence.PluginId);
            Assert.Equal(RalveRoDefinition.ServerLicenseId, licence.LicenseType);
        }

        private static ViewAndLayoutItem InitWorkSpace(RalveRoDefinition definition, int index)
        {
            WorkSpacePlugin workSpace = definition.WorkSpacePlugins[index];
            workSpace.Init();
            workSpace.Close();
            return workSpace.ViewAndLayoutItem;
        }
    }
}
