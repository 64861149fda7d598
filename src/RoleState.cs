/// <summary>
/// Role states: None, the zero default, and SafeMode.
/// </summary>
public enum RoleState {
	None,
	SafeMode
}
