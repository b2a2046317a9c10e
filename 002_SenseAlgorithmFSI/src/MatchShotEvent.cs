/*
 * Declares the callback through which a finished shot match hands over its MatchResult.
 */
namespace Sense.Algorithm.FSI
{
    public delegate void ShotDoneHandler(MatchResult result);    
}
