/*
 * Converts multi-select list selections to and from one semicolon-separated string.
 */
using Microsoft.Phone.Controls;
using System;

namespace DraviTor.Model
{
   public  class Utils
    {
       #region StringProcessingNecessaryForProjectActivityAndProfessorBdTable

       public string GetSelectedItemsAndTransformToStringSeparateBySemicolon(LongListMultiSelector llms)
       {
           string text = string.Empty;
           // Writes a separator after every item but the last, so items A, B, C give "A;B;C" and
           // an empty selection gives an empty string.
           for (int i = 0; i < llms.SelectedItems.Count;i++ )
           {
               text += llms.SelectedItems[i].ToString();
               if (i != llms.SelectedItems.Count-1)
               {
                   text += ";";
               }
           }
           return text;
       }

       public string[] GetStringSeparateBySemicolonAndTransformToStringArray(string text)
       { 
           // A null text throws here; an empty text gives a one-element array holding an empty
           // string.
           string[] paraules = text.Split(';');
           return paraules;
       }
       #endregion
    }
}
