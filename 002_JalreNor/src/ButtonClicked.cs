/// <summary>
/// The last button pressed in a DialogController's dialog.
/// </summary>
public enum ButtonClicked { OK, Cancel }
