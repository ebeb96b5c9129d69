// Stand-in for the Prime31 and pumpkin plugins' namespaces: the game names them in using directives but uses nothing
// in them. A namespace only reaches another assembly through a type in it, hence one internal marker type in each.
namespace P31RestKit { internal static class NamespaceMarker { } }
namespace P31RestKit.MiniJSON { internal static class NamespaceMarker { } }
namespace pumpkin { internal static class NamespaceMarker { } }
