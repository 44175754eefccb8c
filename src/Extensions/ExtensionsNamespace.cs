// UIProductSocialGiftClaim.cs imports the namespace Extensions but uses nothing from it; this empty class makes it exist.
namespace Extensions
{
	internal static class ExtensionsNamespace
	{
	}
}
