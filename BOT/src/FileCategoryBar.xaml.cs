/*
 * Maps the six category check boxes to CategoryType flag bits and back. categoryBits, categoryKeys
 * and chkCategories are parallel arrays, so index i in each names the same category.
 * GetUserChoiceCategorysBits folds the ticked boxes into a ulong mask, SetUserChoiceCategorysBits
 * and EnabledDisableCategories apply a mask to IsChecked and IsEnabled, and
 * GetCategoryStringFromBits turns a mask into localized names. chkCategories is only filled after
 * InitializeComponent has created the check boxes, so the mask methods rely on the constructor
 * having run.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace BOT
{
    /// <summary>
    /// One check box per CategoryType bit; the user's choice is the OR of the ticked bits.
    /// </summary>
    public partial class FileCategoryBar : UserControl
    {
        /// <summary>
        /// This order sets which bit each check box stands for and the order in which names appear
        /// in the joined string.
        /// </summary>
        static readonly CategoryType[] categoryBits = { CategoryType.CATEGORY_EMAIL,
                                                        CategoryType.CATEGORY_FINANCIAL,
                                                        CategoryType.CATEGORY_MUSIC,
                                                        CategoryType.CATEGORY_PHOTO,
                                                        CategoryType.CATEGORY_PRODUCTIVITY,
                                                        CategoryType.CATEGORY_VIDEOTV };
        /// <summary>
        /// The resource key at each index names the category at the same index of categoryBits.
        /// </summary>
        static readonly string[] categoryKeys = { "strCategory_Email",
                                                  "strCategory_Financial",
                                                  "strCategory_Music",
                                                  "strCategory_Photo",
                                                  "strCategory_Productivity",
                                                  "strCategory_VideoTV" };
        CheckBox[] chkCategories;
        public ArrayList ImageList = new ArrayList();

        public FileCategoryBar()
        {
            InitializeComponent();
            // Same order as categoryBits.
            chkCategories = new CheckBox[] { chkEmail, chkFinancial, chkMusic, chkPhoto, chkProductivity, chkVideoTV };
            ImageList.Add(imgCategory);
        }

        public ulong GetUserChoiceCategorysBits()
        {
            ulong bits = 0;
            // For example, with Email and Music ticked the result is CATEGORY_EMAIL |
            // CATEGORY_MUSIC.
            for (int i = 0; i < chkCategories.Length; i++)
            {
                // A null (indeterminate) IsChecked counts as unticked.
                if (chkCategories[i].IsChecked == true)
                {
                    bits |= (ulong)categoryBits[i];
                }
            }
            return bits;
        }

        public void SetUserChoiceCategorysBits(ulong bits)
        {
            for (int i = 0; i < chkCategories.Length; i++)
            {
                // Bits outside categoryBits are ignored, and a mask of 0 unticks every box.
                chkCategories[i].IsChecked = (bits & (ulong)categoryBits[i]) != 0;
            }
        }

        /// <summary>
        /// Only the categories whose bit is set can be chosen.
        /// </summary>
        public void EnabledDisableCategories(ulong bits)
        {
            for (int i = 0; i < chkCategories.Length; i++)
            {
                // Only IsEnabled changes, so a box that is disabled while ticked still counts in
                // GetUserChoiceCategorysBits.
                chkCategories[i].IsEnabled = (bits & (ulong)categoryBits[i]) != 0;
            }
        }

        public string GetUserChoiceCategorys()
        {
            return GetCategoryStringFromBits(GetUserChoiceCategorysBits());
        }

        /// <summary>
        /// The names of the categories set in bits, joined by ", ", e.g. "E-mail, Music".
        /// </summary>
        public static string GetCategoryStringFromBits(ulong bits)
        {
            string result = "";
            for (int i = 0; i < categoryBits.Length; i++)
            {
                if ((bits & (ulong)categoryBits[i]) != 0)
                {
                    // The separator goes only before the second and later names, so a mask of 0
                    // gives "".
                    if (result != "")
                    {
                        result += ", ";
                    }
                    // The lookup goes through Application.Current because a static method has no
                    // element of its own to search from.
                    result += Application.Current.TryFindResource(categoryKeys[i]) as string;
                }
            }
            return result;
        }
    }
}
