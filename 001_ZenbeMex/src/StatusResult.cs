/*
 * Immutable result holding a numeric code, a message and a NumberingKind. IsSuccess treats both Ok
 * and Warning as success and every other kind as failure. CreateEmpty gives code 0, an empty
 * message and Ok, so it reports success.
 */
using ZenbeMex;

internal sealed class StatusResult {
	private readonly int code;
	private readonly string message;
	private readonly NumberingKind kind;
	public StatusResult(int code, string message, NumberingKind kind) {
		this.code = code;
		this.message = message;
		this.kind = kind;
	}
	public static StatusResult CreateEmpty() {
		return new StatusResult(0, string.Empty, NumberingKind.Ok);
	}
	public bool IsSuccess() {
		NumberingKind currentKind = GetKind();
		bool success;
		if (currentKind == NumberingKind.Ok || currentKind == NumberingKind.Warning) {
			success = true;
		} else {
			success = false;
		}
		return success;
	}
	public int GetCode() {
		return code;
	}
	public string GetMessage() {
		return message;
	}
	public NumberingKind GetKind() {
		return kind;
	}
}
