/// <summary>
/// A hammer kind of sign, with its own pool.
/// </summary>
public class Hammer: CartelObject
{
}

[System.Serializable]
public class HammerPool: Pool<Hammer>{}
