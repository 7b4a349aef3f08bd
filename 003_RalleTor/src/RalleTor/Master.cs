/*
 * Holds one master entry (a type number, description, browse form name and assembly name), all set
 * by the constructor.
 */
namespace RalleTor 
{
    public class Master
    {
     
        public int MasterType;
        public string Description;
        public string BrowseForm;
        public string AssemblyName;
 
        public Master(int PMasterType,string pDescription,
            string pBrowseForm, string pAssemblyName)
        {
            this.MasterType = PMasterType;
            this.Description = pDescription;
            this.BrowseForm = pBrowseForm;
            this.AssemblyName = pAssemblyName;
        }
    }
}
