// Stand-in for VideoOS.Platform.Background: a plugin that the host runs in the background.
using System;

namespace VideoOS.Platform.Background
{
    public abstract class BackgroundPlugin
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract void Init();
        public abstract void Close();
    }
}
