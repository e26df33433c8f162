// Stand-in for the helpers of Unity's script runtime (Boo and UnityScript) that the converted
// scripts call; Boo.Lang is not served by any package registry.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition (string lhs, object rhs) { return lhs + rhs; }
	}
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt (float value) { return (int)value; }
	}
}
