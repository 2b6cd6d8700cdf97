public partial class DisableMe
{
    /// <summary>
    /// Tests expect hiding on the 151st FixedUpdate after Start.
    /// </summary>
    public float disapearTime;

    private float elapsedTime;
}
