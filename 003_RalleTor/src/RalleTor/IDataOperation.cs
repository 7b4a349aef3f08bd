/*
 * Contract for objects that insert, update and delete themselves, each returning a Boolean.
 */
using System;

namespace RalleTor
{
    public interface IDataOperation
    {
        Boolean Insert();
        Boolean Update();
        Boolean Delete();

    }
}
