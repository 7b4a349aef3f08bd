/*
 * Two int-backed sets of filter alignment positions, three values each.
 */
namespace FilterPopup {
	public enum VFilterAlignment :int {
		Left,
		Right,
		Center
    }

	public enum HFilterAlignment :int {
		Top,
		Bottom,
		Middle
    }



}
