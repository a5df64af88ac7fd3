/*
 * Drives the NIO item manager the way an administrator uses it. The constructor starts the plug-in
 * as a service on a fresh store, creates one item and fills the detail control with it. Each test
 * then types into that control's text boxes, found by control name, before saving or deleting. The
 * item is already stored before any save, as "New NIO" with empty IP, User and Password, and the
 * refusal and delete tests rely on that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Client;
using Xunit;

namespace RalveRo.Tests
{
    /// <summary>The administrator's side: a new NIO item edited in the item manager's detail control.</summary>
    public class AdminTests
    {
        private readonly ItemManager _manager;
        private readonly UserControl _detail;
        private readonly Item _item;

        public AdminTests()
        {
            Store.New();
            ItemNode node = Store.Init(EnvironmentType.Service).ItemNodes[0];
            _manager = node.ItemManager;
            _detail = _manager.GenerateDetailUserControl();
            _item = _manager.CreateItem(null, new FQID { ObjectId = Guid.NewGuid(), Kind = node.Kind });
            _manager.FillUserControl(_item);
        }

        [Fact]
        public void SavedItemHoldsTheNioContractAndGivesItsWorkSpace()
        {
            Type("Name", "North gate");
            Type("IP", "http://127.0.0.1:8081");
            Type("User", "admin");
            Type("Password", "secret");
            // Camera boxes are named by the camera's FQID string and take a one-based slot: slot 2
            // of Cameras[1] becomes cell 1 of the workspace layout, and slot 4 of Cameras[3]
            // becomes cell 3.
            Type(Store.Cameras[1].FQID.ToString(), "2");
            Type(Store.Cameras[3].FQID.ToString(), "4");

            Assert.True(_manager.ValidateAndSaveUserControl());

            // There is one item, not two: saving replaced the created item, which has the same
            // ObjectId.
            Item saved = Assert.Single(_manager.GetItems());
            Assert.Equal("North gate", saved.Name);
            // The name goes to Item.Name, not to the properties, and cameras whose box was left
            // empty get no key.
            Assert.Equal(new Dictionary<string, string>
            {
                { "IP", "http://127.0.0.1:8081" }, { "User", "admin" }, { "Password", "secret" },
                { Store.Cameras[1].FQID.ToString(), "2" }, { Store.Cameras[3].FQID.ToString(), "4" }
            }, saved.Properties);

            // A Smart Client start over the same store turns the saved item into a workspace; its
            // layout is still readable after Close.
            WorkSpacePlugin workSpace = Assert.Single(Store.Init(EnvironmentType.SmartClient).WorkSpacePlugins);
            workSpace.Init();
            workSpace.Close();
            Assert.Equal("North gate", workSpace.Name);
            Assert.Equal("CameraId=" + Store.Cameras[1].FQID.ObjectId, workSpace.ViewAndLayoutItem.ViewItemConfigurationString(1));
            Assert.Equal("CameraId=" + Store.Cameras[3].FQID.ObjectId, workSpace.ViewAndLayoutItem.ViewItemConfigurationString(3));
            // Cell 5, the last of the six, holds the web view of the first NIO item.
            Assert.Equal(RalveRoDefinition.RalveRoWorkSpaceViewItemPluginIds[0], workSpace.ViewAndLayoutItem.ViewItemId(5));
        }

        [Fact]
        public void EmptyNameIsRefusedAndNothingIsSaved()
        {
            Type("Name", " ");
            Type("IP", "http://127.0.0.1:8081");

            Assert.False(_manager.ValidateAndSaveUserControl());

            Item stored = Assert.Single(_manager.GetItems());
            Assert.Equal("New NIO", stored.Name);
            // The IP typed before the refused save was not stored.
            Assert.Equal(new Dictionary<string, string> { { "IP", "" }, { "User", "" }, { "Password", "" } }, stored.Properties);
        }

        [Fact]
        public void DeletedItemIsGone()
        {
            _manager.DeleteItem(_item);

            Assert.Empty(_manager.GetItems());
        }

        private void Type(string textBox, string text)
        {
            // Find searches all child controls, and Single throws if no box or more than one box
            // has that name.
            _detail.Controls.Find(textBox, true).Single().Text = text;
        }
    }
}
