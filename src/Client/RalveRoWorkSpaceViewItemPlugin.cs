using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Platform.Client;

namespace RalveRo.Client
{
    public class RalveRoWorkSpaceViewItemPlugin : ViewItemPlugin
    {
        /// <summary>
        /// This is static and loaded by the first constructor call; every instance shows it.
        /// </summary>
        private static Image _treeNodeImage;

        public RalveRoWorkSpaceViewItemManager _workSpaceViewItemManager = null;

        Guid _id;
        string _url, _pw, _user, _nioName;
        public RalveRoWorkSpaceViewItemPlugin(string url, Guid id, string pw, string user, string nioName)
        {
            _id = id;
            _url = url;
            _pw = pw;
            _user = user;
            _nioName = nioName;
            // This manager stands until a view item asks for one; RalveRoDefinition.Close disposes
            // the browser of the latest manager's control.
            _workSpaceViewItemManager = new RalveRoWorkSpaceViewItemManager(url, pw, user, nioName);
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var name = assembly.GetName().Name;
            // The resource name depends on the assembly name plus the path under Resources. If the
            // resource is missing, the stream is null and loading the image fails.
            if (_treeNodeImage == null)
                _treeNodeImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".Resources.RalveRoWorkSpace.bmp"));
        }

        /// <summary>
        /// Get the Guid assigned to this ViewItemPlugin.
        /// </summary>
        public override Guid Id
        {
            // The Guid is supplied by the caller, which allows one plugin per configured
            // workspace.
            get { return _id; }
        }

        /// <summary>
        /// Returns an image for use on the ViewItem in the tree - or in general in the Client - when used in setup mode.
        /// </summary>
        public override Image Icon
        {
            get { return _treeNodeImage; }
        }

        /// <summary>
        /// Returns the name of the plugin as displayed on the ViewItem in the tree - or in general in the Client - when used in setup mode.
        /// </summary>
        public override string Name
        {
            get { return "RalveRo WorkSpace Plugin View Item"; }
        }

        /// <summary>
        /// Should the ViewItem - holding the plugin - be viewed/shown in Setup mode of the Client ?
        /// Returning true means that the ViewItem will not be shown in the Setup mode of the Client.
        /// </summary>
        public override bool HideSetupItem
        {
            // False keeps this view item visible in the client's setup mode.
            get { return false; }
        }

        /// <summary>
        /// ViewItemManager's are used to handle information that needs to be shared - in the entire plugin environment - between all instances of
        /// the ViewItem - for the same specific Guid.
        /// </summary>
        /// <returns></returns>
        public override ViewItemManager GenerateViewItemManager()
        {
            // Each view item gets a manager, with its properties and control, of its own.
            _workSpaceViewItemManager = new RalveRoWorkSpaceViewItemManager(_url, _pw, _user, _nioName);
            return _workSpaceViewItemManager;
        }

        /// <summary>
        /// Called when the plugin system is starting up in the given environment.
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// The ViewItemPlugin system is closing all plugin components. Free all allocated resources.
        /// </summary>
        public override void Close()
        {
        }

    }
}
