/// <summary>
/// Holds one tag's version number, which may be absent, and its URL.
/// </summary>
internal class GithubTagModel
{
    public double? Version { get; set; }
    public string Url { get; set; }

}
