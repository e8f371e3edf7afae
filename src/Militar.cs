/// <summary>
/// A Police subclass that adds nothing, plus MilitarPool, a serializable Pool of them.
/// </summary>
public class Militar: Police
{
}

[System.Serializable]
public class MilitarPool: Pool<Militar>{}
