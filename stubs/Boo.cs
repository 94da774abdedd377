// Stand-in for Boo's runtime (Boo.Lang is not served here): the one helper that CarLocked calls.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) => lhs + rhs;
	}
}
