// Empty stand-in for the namespace TelteFen: nothing of it is used, so `using TelteFen;` only
// needs the namespace to exist.
namespace TelteFen
{
    internal static class Placeholder { }
}
