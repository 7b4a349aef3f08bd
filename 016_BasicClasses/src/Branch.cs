namespace BasicClasses
{
    //for view in the combobox it used
    public class Branch
    {
        public string BranchName { get; set; }
        public int    BranchCode { get; set; }

        public Branch(string Name, int Code)
        {
            BranchName = Name;
            BranchCode = Code;
        }
        //For view the name only. to show it the combobox control
        public override string ToString()
        {
            // Returns only the name so a combobox bound to Branch objects lists names while each
            // item keeps its code.
            return BranchName;
        }
    }   
}
