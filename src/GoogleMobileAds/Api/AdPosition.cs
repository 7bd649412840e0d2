namespace GoogleMobileAds.Api
{
  // Describes an AdView's position on the screen.
  public enum AdPosition
  {
    /// AdView is positioned at the top center.
    Top,
    /// AdView is positioned at the bottom center.
    Bottom,
    /// AdView is at the top left of the screen.
    TopLeft,
    /// AdView is at the top right of the screen.
    TopRight,
    /// AdView is at the bottom left of the screen.
    BottomLeft,
    /// AdView is at the bottom right of the screen.
    BottomRight,
  }
}
