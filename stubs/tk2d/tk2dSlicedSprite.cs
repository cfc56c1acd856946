// Stand-in for 2D Toolkit: the sliced sprite (a scalable frame); everything it is used for lives in the base sprite.
public class tk2dSlicedSprite : tk2dBaseSprite
{
}
