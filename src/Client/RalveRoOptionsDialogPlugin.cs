using System;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace RalveRo.Client
{
    /// <summary>
    /// Options page for the plugin, identified by RalveRoDefinition.RalveRoOptionsDialog.
    /// </summary>
    public class RalveRoOptionsDialogPlugin : OptionsDialogPlugin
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
        public override OptionsDialogUserControl GenerateUserControl()
        {
            // Properties are loaded before the control is created. SaveChanges saves them with the
            // same argument.
            LoadProperties(true);
            return new RalveRoOptionsDialogUserControl();
        }

        public override Guid Id
        {
            get { return RalveRoDefinition.RalveRoOptionsDialog; }
        }

        public override string Name
        {
            get { return "RalveRo Options"; }
        }

        /// <summary>
        /// Called when OK or Save button is clicked.
        /// </summary>
        /// <returns>'false' if there is some error in the data that stops the Options Dialog to close.</returns>
        public override bool SaveChanges()
        {
            SaveProperties(true);
            // This always returns true, so saving never keeps the dialog open and the empty text
            // from GetLastSaveError is never shown.
            return true;
        }

        /// <summary>
        /// Error description if SaveChanges() returns 'false'.
        /// </summary>
        /// <returns></returns>
        public override string GetLastSaveError()
        {
            return "";
        }
    }
}
