/// <summary>
/// Holds a version string and a build number as compile-time constants.
/// </summary>
public class TrackedAppVersion {

	public const string VersionCode = "3.0";
	public const int BundleNumber = 3008;
}
