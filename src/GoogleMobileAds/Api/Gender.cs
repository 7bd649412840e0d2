namespace GoogleMobileAds.Api
{
  // Describes Demographic Information's supported genders.
  public enum Gender
  {
    /// Gender unknown.
    Unknown,
    /// Male gender.
    Male,
    /// Female gender.
    Female,
  }
}
