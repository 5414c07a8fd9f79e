// The game's own namespaces that files import without using a type of them: one marker each, so the imports resolve.
namespace BM
{
	internal static class NamespaceMarker
	{
	}
}

namespace BM420.UI
{
	internal static class NamespaceMarker
	{
	}
}

namespace JMF
{
	internal static class NamespaceMarker
	{
	}
}

namespace PriveLio.Analytics
{
	internal static class NamespaceMarker
	{
	}
}

namespace PriveLio.Extension
{
	internal static class NamespaceMarker
	{
	}
}

namespace PriveLio.ExtensionMethod
{
	internal static class NamespaceMarker
	{
	}
}

namespace PriveLio.Localization
{
	internal static class NamespaceMarker
	{
	}
}

namespace PriveLio.RefactorItems
{
	internal static class NamespaceMarker
	{
	}
}

namespace PriveLio.StoreKit
{
	internal static class NamespaceMarker
	{
	}
}

namespace PriveLio.Tasks
{
	internal static class NamespaceMarker
	{
	}
}

namespace PriveLio.TimeKit
{
	internal static class NamespaceMarker
	{
	}
}

namespace PriveLio.UI
{
	internal static class NamespaceMarker
	{
	}
}
