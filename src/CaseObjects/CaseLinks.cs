/*
 * Builds graph links whose destination arrowheads are set up for different relationship kinds.
 * Each static factory returns a new Link and sets only the destination arrow's angle and, for some
 * kinds, its fill. The factories share no state and can be called in any order. Callers choose the
 * factory that matches the relationship being drawn.
 */
using Alrerel.Graph;

namespace pledit.CaseObjects
{
    public class CaseLinks
    {
        /// <summary>
        /// CreateSupportByLink
        /// </summary>
        /// <returns>Link</returns>
        public static Alrerel.Graph.Link CreateSupportByLink()
        {
			Alrerel.Graph.Link link = new Alrerel.Graph.Link();

            // An open angle with fill distinguishes support links from in-context links, which set
            // the open angle but leave fill at its default.
            link.ArrowDst.Angle = Alrerel.Graph.ArrowAngle.Open;
            link.ArrowDst.Filled = true;

            return link;
        }

        /// <summary>
        /// CreateInContextOfLink
        /// </summary>
        /// <returns>Link</returns>
        public static Alrerel.Graph.Link CreateInContextOfLink()
        {
			Alrerel.Graph.Link link = new Alrerel.Graph.Link();

            link.ArrowDst.Angle = Alrerel.Graph.ArrowAngle.Open;
            return link;
        }

        /// <summary>
        /// CreatePatternFirstLink
        /// </summary>
        /// <returns>Link</returns>
        public static Alrerel.Graph.Link CreatePatternFirstLink()
        {
			Alrerel.Graph.Link link = new Alrerel.Graph.Link();

            // This is the only factory that uses the closed angle, and it does not set fill.
            link.ArrowDst.Angle = Alrerel.Graph.ArrowAngle.Close;
            return link;
        }

        /// <summary>
        /// CreatePatternSecondLink
        /// </summary>
        /// <returns>Link</returns>
        public static Alrerel.Graph.Link CreatePatternSecondLink()
        {
			Alrerel.Graph.Link link = new Alrerel.Graph.Link();

            // Assigns the same fill and angle as CreateSupportByLink, only in the reverse order.
            link.ArrowDst.Filled = true;
            link.ArrowDst.Angle = Alrerel.Graph.ArrowAngle.Open;
            return link;
        }

    }
}
