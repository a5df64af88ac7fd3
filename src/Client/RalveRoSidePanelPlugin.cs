using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace RalveRo.Client
{
    /// <summary>
    /// Side panel plugin shown in the Live workspace.
    /// </summary>
    public class RalveRoSidePanelPlugin : SidePanelPlugin
    {
        /// <summary>
        /// Called when the Administrator or Client is starting up.
        /// <para>Use this to do initialization that only requires basic functionality, e.g. subscribe to messages.</para>
        /// </summary>
        /// <remarks>
        /// The order in which plugins are loaded is undetermined, so at this time it is not advisable
        /// to access other plugins, perform time consuming operations or GUI operations.
        /// <para>The MIP SDK is not initialized at this point, so do not use methods that require this.</para>
        /// </remarks>
        public override void Init()
        {
        }

        /// <summary>
        /// Called when the Administrator or Client is shutting down.
        /// <para>Use this to do final cleanup, e.g. release resources, unsubscribe from messages.</para>
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// Return the user control that should be shown when the admin (or user) selects item plugin node in the tree.
        /// </summary>
        /// <returns>User control.</returns>
        public override SidePanelUserControl GenerateUserControl()
        {
            // A new control is created on every call, so no state carries over between panels.
            return new RalveRoSidePanelUserControl();
        }

        /// <summary>
        /// Unique id for this plugin.
        /// </summary>
        public override Guid Id
        {
            // The ID is shared through the constant in RalveRoDefinition.
            get { return RalveRoDefinition.RalveRoSidePanel; }
        }

        /// <summary>
        /// Name for this plugin (not shown in the client directly, but used in debug log messages).
        /// </summary>
        public override string Name
        {
            get { return "RalveRo Side panel"; }
        }

        /// <summary>
        /// Definition of place in the window and when the side panel should part of.
        /// </summary>
        public override List<SidePanelPlaceDefinition> SidePanelPlaceDefinitions { get
        {
                // A new list is built on each read. The panel is placed only in the built-in Live
                // workspace, and only while that workspace is in the Normal state.
                return new List<SidePanelPlaceDefinition>()
                {
                    new SidePanelPlaceDefinition
                    {
                        WorkSpaceId = ClientControl.LiveBuildInWorkSpaceId,
                        WorkSpaceStates = new List<WorkSpaceState>()
                        {
                            WorkSpaceState.Normal
                        }
                    }
                };
        } }
    }
}
