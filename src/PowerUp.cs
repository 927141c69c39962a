/// <summary>
/// The power-up a PowerUpManager starts; None when none is active.
/// </summary>
public enum PowerUp
{
    None,
    Ice,
    Fire
}
