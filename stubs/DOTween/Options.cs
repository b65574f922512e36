// A small working replacement for DOTween (DG.Tweening): the options namespace, which the game only names in a using.
namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }
}
