namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// NeedMore is 0, so an unset state reads as NeedMore.
    /// </summary>
    internal enum BlockState
    {
	     NeedMore = 0,	 // block not completed, need more input or more output
	     BlockDone,		 // block flush performed
         FinishStarted,	 // finish started, need only more output at next deflate
         FinishDone,	 // finish done, accept no more input or output
    }
}
