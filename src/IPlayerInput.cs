/// <summary>
/// Internal interface with two settable flags that turn moving and resizing on or off.
/// </summary>
interface IPlayerInput
{
    bool MoveEnabled { get; set; }
    
    bool ResizeEnabled { get; set; }
}
