using System;
using System.Drawing;

using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace RalveRo.Client
{
    /// <summary>
    /// This class shows is an example on having a standard ViewItemPlugin that, 
    /// if selected, will be put into a standard Smart Client View.
    /// </summary>
    public class RalveRoViewItemPlugin : ViewItemPlugin
    {
        /// <summary>
        /// Initializes a new instance of the RalveRoViewItemPlugin class.
        /// </summary>
        public RalveRoViewItemPlugin()
        {
        }

        /// <summary>
        /// A standard initialization.
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// A standard close.
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// Get the Guid assigned to this ViewItemPlugin.
        /// </summary>
        public override Guid Id
        {
            // Every view item created from this plugin shares this one Guid, so they all receive
            // the same manager.
            get { return RalveRoDefinition.RalveRoViewItemPlugin; }
        }

        /// <summary>
        /// Returns an image for use on the ViewItem in the tree - or in general in the Client - when used in setup mode.
        /// </summary>
        public override Image Icon
        {
            // The tree icon comes from the shared definition rather than from a resource loaded
            // here.
            get { return RalveRoDefinition.TreeNodeImage; }
        }

        /// <summary>
        /// Returns the name of the plugin as displayed on the ViewItem in the tree - or in general in the Client - when used in setup mode.
        /// </summary>
        public override string Name
        {
            get { return "RalveRo"; }
        }

        /// <summary>
        /// ViewItemManager's are used to handle information that needs to be shared - in the entire plugin environment - between all instances of
        /// the ViewItem - for the same specific Guid.
        /// </summary>
        /// <returns></returns>
        public override ViewItemManager GenerateViewItemManager()
        {
            // A fresh manager is returned for each call; the manager holds the selected item, not
            // this plugin.
            return new RalveRoViewItemManager();
        }
    }
}
