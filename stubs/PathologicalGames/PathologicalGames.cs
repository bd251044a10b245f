// Stand-in for the PoolManager package's namespace, which src/BubbleComponent.cs only imports.
// An empty namespace is not written to the assembly, so one internal type keeps it there.
namespace PathologicalGames
{
    internal static class NamespaceAnchor
    {
    }
}
