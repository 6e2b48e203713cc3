// Stand-in for the TinyGoose tools package: the scripts import TinyGoose.Tools and use none of it.
namespace TinyGoose.Tools
{
    internal static class Namespace { }
}
