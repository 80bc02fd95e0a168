// Stand-in for the Silverlight 4 runtime: the namespaces that rbnr's files import. Those that the
// files use nothing of hold one empty type, so that the imports compile; System.Windows.Markup
// holds the attribute that names a view element's content property.
using System;

namespace System.Windows.Markup {
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute {
        public ContentPropertyAttribute(string name) {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace System.Windows.Ink {
    public sealed class Stroke {
    }
}

namespace System.Windows.Automation {
    public static class AutomationProperties {
    }
}

namespace System.Windows.Automation.Peers {
    public abstract class AutomationPeer {
    }
}

namespace System.Windows.Automation.Provider {
    public interface IInvokeProvider {
    }
}

namespace System.Windows.Media.Effects {
    public abstract class Effect {
    }
}

namespace System.Windows.Resources {
    public sealed class StreamResourceInfo {
    }
}
