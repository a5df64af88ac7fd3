using System;
using VideoOS.Platform.Background;

namespace RalveRo.Background
{
    /// <summary>
    /// The plug-in's background part, handed to the host in the Standalone environment.
    /// </summary>
    public class RalveRoBackgroundPlugin : BackgroundPlugin
    {
        public override Guid Id
        {
            get { return RalveRoDefinition.RalveRoBackgroundPlugin; }
        }

        public override string Name
        {
            get { return "RalveRo BackgroundPlugin"; }
        }

        public override void Init()
        {
        }

        public override void Close()
        {
        }
    }
}
