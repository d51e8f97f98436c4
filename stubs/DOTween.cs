// Stand-in for the tweening library that t3 and t4 import: they call nothing in it.
namespace DG.Tweening { }
