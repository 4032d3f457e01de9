// Stand-in: the contracts of two other extensions, which can't be had here. Those extensions put
// their implementations into the view's properties under "YellowMarker82" and
// "MethodBlockHighlighter72"; the popup's highlight buttons call them.
using SyvoRix.VS10X.CodeMarker;

namespace SyvoRix.VS10X.CodeMarker
{
	public enum HighlightColor
	{
		Yellow,
		Green,
		Cyan,
		Magenta
	}

	public interface ICodeMarkerAccessor
	{
		void HighlightSelection(HighlightColor color);

		void UnhighlightSelection();
	}
}

namespace SyvoRix.VS10X.MethodBlockMarker
{
	public interface IMethodBlockMarkerAccessor
	{
		void MarkCurrentMethod(HighlightColor color);

		void UnmarkCurrentMethod();
	}
}
