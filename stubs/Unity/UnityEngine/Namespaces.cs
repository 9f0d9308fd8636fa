// Stand-in for namespaces that src only imports (UnityEngine.UI, UniRx, Spine.Unity); each needs one type to exist.
namespace UnityEngine.UI { internal static class NamespacePlaceholder { } }
namespace UniRx { internal static class NamespacePlaceholder { } }
namespace Spine.Unity { internal static class NamespacePlaceholder { } }
