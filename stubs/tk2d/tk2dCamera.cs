// Stand-in for 2D Toolkit's tk2dCamera: holds the resolution overrides, of which
// Tk2dSetResolutionOverride replaces the first. Their type, tk2dCameraResolutionOverride, is declared in
// src, which this assembly cannot see, so the field is an object[]; it may hold a
// tk2dCameraResolutionOverride[] (array covariance), and src's `resolutionOverride[0] = x` compiles as is.
using UnityEngine;

public class tk2dCamera : MonoBehaviour {
	public object[] resolutionOverride = new object[1];
}
