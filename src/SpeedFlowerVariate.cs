/// <summary>
/// A variant of the speed flower with the same behaviour.
/// </summary>
public class SpeedFlowerVariate : SpeedFlower
{
}
