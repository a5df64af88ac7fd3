using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace RalveRo.Client
{
    /// <summary>
    /// This class shows is an example on having a WorkSpacePlugin - that shows a special
    /// instance of the Smart Client - based on WorkSpace mode - using the layout specified in this class.
    /// </summary>
    public class RalveRoWorkSpacePlugin : WorkSpacePlugin
    {
        readonly List<object> _messageRegistrationObjects = new List<object>();
        private bool _workSpaceSelected = false;
        private bool _workSpaceViewSelected = false;
        private Item _item;
        public RalveRoWorkSpaceViewItemPlugin _spotterWorkSpaceViewItem = null;
        private Guid _id;


        /// <summary>
        /// Initializes a new instance of the RalveRoWorkSpacePlugin class.
        /// </summary>
        public RalveRoWorkSpacePlugin(Item item, Guid id, RalveRoWorkSpaceViewItemPlugin workSpaceViewItem)
        {
            // The item's Properties hold the camera-to-slot assignments and the optional "IP"
            // entry that FillWorkSpace reads.
            _item = item;
            _spotterWorkSpaceViewItem = workSpaceViewItem;
            _id = id;
    }

        /// <summary>
        /// Get the Guid assigned to the WorkSpacePlugin.
        /// </summary>
        public override Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Get the name for this WorkSpacePlugin - used in the Client's Plugin Environment in Setup mode.
        /// </summary>
        public override string Name
        {
            // Throws if the workspace was constructed with a null item.
            get { return Item.Name; }
        }

        public Item Item
        {
            get { return _item; }
        }

        /// <summary>
        /// Should the WorkSpacePlguin support the SetupState property - if this property is true - and the Smart Client is closed in Setup mode (into WorkSpace mode) and then reopened (again in WorkSpace mode) it will be in Setup mode again. Which is helpful if the WorkSpacePlugin is used to set up new plugins - controlled by the WorkSpacePlugin.
        /// </summary>
        public override bool IsSetupStateSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Perform basic initialization.
        /// </summary>
        public override void Init()
        {
            // Properties are loaded before the layout is built; the receivers below rely on state
            // set here.
            LoadProperties(true);

            // Each registration handle is kept so that Close can unregister it. Without that, the
            // receivers would keep firing after close.
            _messageRegistrationObjects.Add(
                EnvironmentManager.Instance.RegisterReceiver(
                    ShownWorkSpaceChangedReceiver,
                    new MessageIdFilter(MessageId.SmartClient.ShownWorkSpaceChangedIndication)));
            _messageRegistrationObjects.Add(
                EnvironmentManager.Instance.RegisterReceiver(
                    WorkSpaceStateChangedReceiver,
                    new MessageIdFilter(MessageId.SmartClient.WorkSpaceStateChangedIndication)));
            _messageRegistrationObjects.Add(
                EnvironmentManager.Instance.RegisterReceiver(
                    SelectedViewChangedReceiver,
                    new MessageIdFilter("SmartClient.SelectedViewChangedIndication")));

            // The top row holds five 200x200 tiles at x = 0, 200, 400, 600 and 800, which are
            // slots 0 to 4.
            List<System.Drawing.Rectangle> rectangles = new List<System.Drawing.Rectangle>();
            rectangles.Add(new System.Drawing.Rectangle(0, 0, 200, 200));
            rectangles.Add(new System.Drawing.Rectangle(200, 0, 200, 200));
            rectangles.Add(new System.Drawing.Rectangle(400, 0, 200, 200));
            rectangles.Add(new System.Drawing.Rectangle(600, 0, 200, 200));
            rectangles.Add(new System.Drawing.Rectangle(800, 0, 200, 200));

            // With eight properties or fewer, slot 5 is a 1000x800 web area under the row. With
            // more, four extra tiles run down the right edge as slots 5 to 8, and the web area
            // becomes 800x800 in slot 9.
            if (this.Item.Properties.Count <= 8)
            {
                rectangles.Add(new System.Drawing.Rectangle(0, 200, 1000, 800));
                // _htmlIndex marks both where the web view goes and the upper bound, exclusive,
                // for camera slots.
                _htmlIndex = 5;
            }
            else
            {
                rectangles.Add(new System.Drawing.Rectangle(800, 200, 200, 200));
                rectangles.Add(new System.Drawing.Rectangle(800, 400, 200, 200));
                rectangles.Add(new System.Drawing.Rectangle(800, 600, 200, 200));
                rectangles.Add(new System.Drawing.Rectangle(800, 800, 200, 200));
                rectangles.Add(new System.Drawing.Rectangle(0, 200, 800, 800));
                _htmlIndex = 9;
            }
            // The layout has to be assigned before FillWorkSpace inserts anything by slot index.
            ViewAndLayoutItem.Layout = rectangles.ToArray();
            ViewAndLayoutItem.Name = Name;

            FillWorkSpace(Item);
        }
        /// <summary>
        /// _selectorIndex is set here but never read in this class.
        /// </summary>
        private int _selectorIndex = 4;
        private int _htmlIndex = 5;
        public void FillWorkSpace(Item itemNIO)
        {
            // The sensor web view is placed only when a non-empty "IP" property exists; otherwise
            // that slot stays empty.
            if (itemNIO.Properties.ContainsKey("IP")  && !string.IsNullOrEmpty(itemNIO.Properties["IP"]))
            {
                ViewAndLayoutItem.InsertViewItemPlugin(_htmlIndex, _spotterWorkSpaceViewItem, new Dictionary<string, string>());
            }

            foreach (string key in itemNIO.Properties.Keys)
            {
                // Camera entries are the property keys containing "Server:". Each key's value is a
                // 1-based slot number.
                if (key.Contains("Server:"))
                {
                    Dictionary<string, string> properties = new Dictionary<string, string>();
                    string[] sep = { "ObjectId:", ", Type" };
                    int index = -1;
                    // The key is split on "ObjectId:" and ", Type", so strlist[1] is the text
                    // between the two markers. A key without "ObjectId:" throws here.
                    string[] strlist = key.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                    properties.Add("CameraId",  strlist[1]);
                    try
                    {
                        // A non-numeric value is ignored and leaves index at -1. For example, a
                        // value of "3" maps to slot 2.
                        index = int.Parse(itemNIO.Properties[key])-1;
                    }
                    catch { }
                    // Slots at or beyond _htmlIndex are skipped so that cameras never overwrite
                    // the web area.
                    if (index > -1 && index < _htmlIndex)
                    {
                        ViewAndLayoutItem.InsertBuiltinViewItem(index, ViewAndLayoutItem.CameraBuiltinId, properties);
                    }
                }
            }
        }

        /// <summary>
        /// Standard close - going to be closed - possibly for the rest of the Smart Client instance.
        /// </summary>
        public override void Close()
        {
            // Undoes every registration made in Init and clears the list, so a second Close does
            // nothing.
            foreach (var o in _messageRegistrationObjects)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(o);
            }
            _messageRegistrationObjects.Clear();
        }

        /// <summary>
        /// Called by the system if the configuration of a ViewItem will be modified - can be called while in setup or preview mode - which can be continuous if the user moves a ViewItem around using the mouse.
        /// </summary>
        /// <param name="index"></param>
        public override void ViewItemConfigurationModified(int index)
        {
            base.ViewItemConfigurationModified(index);
            // Only camera slots are persisted, under the key "Camera" plus the index, for example
            // "Camera2". This can run continuously while an item is dragged.
            if (ViewAndLayoutItem.ViewItemId(index) == ViewAndLayoutItem.CameraBuiltinId)
            {
                SetProperty("Camera" + index, ViewAndLayoutItem.ViewItemConfigurationString(index));
                SaveProperties(true);
            }           
        }


        /// <summary>
        /// When the user shows another WorkSpace to work with, this message is sent.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sender"></param>
        /// <param name="related"></param>
        /// <returns></returns>
        private object ShownWorkSpaceChangedReceiver(VideoOS.Platform.Messaging.Message message, FQID sender, FQID related)
        {
            // _workSpaceSelected is true only while the shown workspace's ObjectId equals this
            // plugin's Id.
            if (message.Data is Item && ((Item)message.Data).FQID.ObjectId == Id)
            {
                _workSpaceSelected = true;
                Notification = null;
            }
            else
                _workSpaceSelected = false;
            return null;
        }

        /// <summary>
        /// Whenever the state of the WorkSpace is changed, this message is sent - no matter if it was by the user via the Client in general - or by an plugin used on the WorkSpace.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sender"></param>
        /// <param name="related"></param>
        /// <returns></returns>
        private object WorkSpaceStateChangedReceiver(VideoOS.Platform.Messaging.Message message, FQID sender, FQID related)
        {
            if (_workSpaceSelected)
            {
                // The state is cast but not used; the cast throws if Data is not a WorkSpaceState.
                WorkSpaceState state = (WorkSpaceState)message.Data;
            }
            return null;
        }
        /// <summary>
        /// Message received when the selected view changes.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sender"></param>
        /// <param name="related"></param>
        /// <returns></returns>
        private object SelectedViewChangedReceiver(VideoOS.Platform.Messaging.Message message, FQID sender, FQID related)
        {
            // Compares against this workspace's own view, so the flag tracks whether that view is
            // selected.
            if (message.Data is Item && ((Item)message.Data).FQID.ObjectId == ViewAndLayoutItem.FQID.ObjectId)
            {
                _workSpaceViewSelected = true;
            }
            else
                _workSpaceViewSelected = false;
            return null;
        }

        /// <summary>
        /// Depth-first search that returns the first non-folder camera, descending only into folder
        /// items. Returns null for a null list or when no camera is found.
        /// </summary>
        private Item FindAnyCamera(List<Item> top)
        {
            if (top != null)
            {
                foreach (Item item in top)
                {
                    if (item.FQID.FolderType == FolderType.No && item.FQID.Kind == Kind.Camera)
                    {
                        return item;
                    }
                    if (item.FQID.FolderType != FolderType.No)
                    {
                        Item returnItem = FindAnyCamera(item.GetChildren());
                        if (returnItem != null)
                            return returnItem;
                    }
                }
            }
            return null;
        }
    }
}
