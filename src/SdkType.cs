/// <summary>
/// Kinds of SDK; AnySDK is the only value and the zero default.
/// </summary>
public enum SdkType {
	AnySDK
}
