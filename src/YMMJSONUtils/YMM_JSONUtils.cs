/*
 * Declares enums for JSON value kinds and for floating-point number width.
 */
namespace YMMJSONUtils {
	public enum JObjectKind {
		Object,
		Array,
		String,
		Number,
		Boolean,
		Null
	}

	public enum FloatSize {
		Double,
		Single
	}
}
