// Stand-in for the PathologicalGames (PoolManager) namespace, which the game names but does not call.
namespace PathologicalGames
{
    // A namespace only exists in a compiled library through a type in it.
    public static class PoolManagerStandIn { }
}
