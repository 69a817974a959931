// Stand-in for the Boo runtime (Boo.Lang.Runtime): the two members that the scripts call.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool EqualityOperator(object lhs, object rhs) => Equals(lhs, rhs);
        public static object Coerce(object value, Type toType) => Convert.ChangeType(value, toType);
    }
}
