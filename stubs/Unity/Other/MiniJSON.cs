// Stand-in for MiniJSON: src only imports the namespace, so it holds one placeholder type.
namespace MiniJSON { internal static class NamespacePlaceholder { } }
