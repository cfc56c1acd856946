// Stand-in for 2D Toolkit: the plain sprite; everything it is used for lives in the base sprite.
public class tk2dSprite : tk2dBaseSprite
{
}
