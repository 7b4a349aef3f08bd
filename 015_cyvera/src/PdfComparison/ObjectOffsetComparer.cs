/*
 * Orders PageEntry objects by ascending offset for non-generic sorting; both arguments must be
 * non-null PageEntry instances.
 */
using PdfParsing;
using System;
using System.Collections;
using PdfComparison;

namespace PdfComparison
{
    internal class ObjectOffsetComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            PageEntry first  = x as PageEntry;
            PageEntry second = y as PageEntry;
            return (first.offset.CompareTo(second.offset));
        }
    }
}
