// Stand-in for the camera filter effects pack: each filter is a component whose enabled flag is the effect.
using UnityEngine;

public class FilterGrayScale : MonoBehaviour { }
public class FilterTVOldMovie : MonoBehaviour { }
public class FilterPixelated : MonoBehaviour { }
public class FilterArcade : MonoBehaviour { }
public class FilterChromatical : MonoBehaviour { }
