// Stand-in for the maker's framework namespaces that the project's files import but use nothing
// from: plain replacement so the project's code runs here. Each gets one placeholder type so that it
// exists; the framework's types themselves are in the global namespace (GameSystem.EventMgr excepted).
namespace Daldanex.UI { public static class Placeholder { } }
namespace Daldanex.Framework { public static class Placeholder { } }
namespace Daldanex.Utils { public static class Placeholder { } }
namespace Daldanex.ClientMgr { public static class Placeholder { } }
namespace Daldanex.Client { public static class Placeholder { } }
namespace Daldanex.Game.Audio { public static class Placeholder { } }
namespace DaldanexUI { public static class Placeholder { } }
namespace DaldanexUtils { public static class Placeholder { } }
namespace DaldanexClient.UI { public static class Placeholder { } }
namespace DaldanexClient.UI.Effect { public static class Placeholder { } }
namespace DaldanexClient.Asset { public static class Placeholder { } }
namespace DaldanexDataLoader { public static class Placeholder { } }
namespace DataMgr { public static class Placeholder { } }
// The table-name accessors, imported with `using static`.
namespace ExcelData { public static class TabDataNameAccessor { } }
