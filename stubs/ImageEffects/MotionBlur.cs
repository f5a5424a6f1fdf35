// Stand-in for the standard assets' MotionBlur image effect: a behaviour switched on and off through `enabled`.
// Nothing is drawn.
public class MotionBlur : ImageEffectBase {
}
