/// <summary>
/// Holds empty private Start and Update methods and no state.
/// </summary>
public class ExtraUI
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
