/*
 * Hands out the IDs a caller stores in mIDs in random order without repeats: getNextID walks a
 * shuffled permutation of slot indices and reshuffles it after each full pass, so every ID comes
 * once per pass.
 */
using UnityEngine;

public class RandomNoRepeat
{
   public int[] mIDs;
   public int[] mIndices;
   public int   nItems;
   public int   nCurrentIndex;
   
   public RandomNoRepeat(int n_ /* # of items */)
   {
      if (n_ < 1)
      {
         mIDs = null;
         mIndices = null;
         nItems = 0;
         nCurrentIndex = -1;
         return;
      }
      
      mIDs = new int[n_];
      mIndices = new int[n_];
      nItems = n_;
      
      for (int i = 0; i < nItems; i++)
      {
         mIndices[i] = i;
      }
      
      nCurrentIndex = 0;
   }
   
   public void prepare(bool shuffle_)
   {
      if (shuffle_)
      {
         Util.shuffle(ref mIndices, nItems);
      }
      
      nCurrentIndex = 0;
   }
   
   /// <summary>
   /// When the ID now drawn first equals first_, swaps that ID's value with the one in the last
   /// drawn slot, so the pass does not open with it.
   /// </summary>
   public void correctFirstItem(int first_)
   {
      if (mIDs == null)
      {
         return;
      }
      
      if (mIDs[mIndices[0]] == first_)
      {
         int tmp = mIDs[mIndices[0]];
         mIDs[mIndices[0]] = mIDs[mIndices[nItems - 1]];
         mIDs[mIndices[nItems - 1]] = tmp;
      }
   }
   
   public int getNextID()
   {
      if (mIDs == null)
      {
         return -1;
      }
      
      int result = mIDs[mIndices[nCurrentIndex]];
      
      nCurrentIndex++;
      
      if (nCurrentIndex == nItems)
      {
         prepare(true);
      }
      
      return result;
   }
}
