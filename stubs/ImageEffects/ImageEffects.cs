// Stand-in for the camera image effects (BloomAndLensFlares, GlowEffect, Vignetting); components only, enabled and disabled by the game.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour { }

public class GlowEffect : MonoBehaviour { }

public class Vignetting : MonoBehaviour { }
