using System.Windows;
using System.Windows.Controls;

namespace NotChessGame
{
    /// <summary>
    /// Contains static helpers to assist with changing a user interface elements ZOrder.
    /// </summary>
    public static class ZOrderHelper
    {
        /// <summary>
        /// A private helper that consolidates common code for sending visual elements to back or bringing them forward.
        /// </summary>
        /// <param name="parentElement">The parent element.</param>
        /// <param name="bringToFront">if set to <c>true</c> [bring to front].</param>
        /// <param name="objectToMove">The object to move.</param>
        private static void ChangeZOrder(bool bringToFront, Canvas parentElement,
            UIElement objectToMove)
        {
            // Starting at -1 and counting non-collapsed children gives the top index, e.g. 5
            // visible children give 4. Collapsed children are not counted.
            int targetIndex = -1;

             // Figure out where to start
            if (bringToFront)
             {
                // Grab the highest index
                 foreach (UIElement child in parentElement.Children)
                 {
                     if (child.Visibility != Visibility.Collapsed)
                         targetIndex++;
                 }
             }
             else
             {
                targetIndex = 0;
             }
        
             // The object we are moving will always start at 'targetIndex', but we need to know how the
             // other children get bumped.  Going up or down?
             int shift = (0 == targetIndex) ? 1 : -1;

             // The original position of the object we're moving within our stack
             int originalIndex = Canvas.GetZIndex(objectToMove);

            foreach (UIElement child in parentElement.Children)
            {
                if (child == objectToMove)
                {
                     // Plunk this one into position
                    Canvas.SetZIndex(objectToMove, targetIndex);
                }
                else
                {
                    // Shift everything else to the other side
                    int childIndex = Canvas.GetZIndex(child);
                    // Only children on the far side of the moved object shift, which keeps their
                    // order. Example: bringing z=1 to the front among 0..3 sets it to 3 and moves
                    // 2,3 to 1,2. The top index comes from the child count, so z-indices are
                    // expected to run 0..n-1.
                    if ((bringToFront && originalIndex < childIndex) || (!bringToFront && childIndex < originalIndex))
                    {
                        Canvas.SetZIndex(child, childIndex + shift);
                    }
                }
             }
        }

         /// <summary>
         /// Brings to front the specified element.
         /// </summary>
         /// <param name="parentElement">The parent element.</param>
         /// <param name="objectToMove">The element to bring to front.  This element should be
         /// a child of the parent.</param>
         public static void BringToFront(Canvas parentElement, UIElement objectToMove)
         {
             ChangeZOrder(true, parentElement, objectToMove);
         }

         /// <summary>
         /// Sends to back the specified element.
         /// </summary>
         /// <param name="parentElement">The parent element.</param>
         /// <param name="objectToMove">The element to send to back.  This element should be
         /// a child of the parent.</param>
         public static void SendToBack(Canvas parentElement, UIElement objectToMove)
         {
             ChangeZOrder(false, parentElement, objectToMove);
         }
    }             
}
