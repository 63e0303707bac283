/*
 * Holds one program's name, description, state and three timestamps, with value equality over all
 * six fields.
 */
namespace BrineFen.UniversalRobots.Rest
{
    public class RestProgramInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ProgramState { get; set; }
        public long CreatedDate { get; set; }
        public long LastModifiedDate { get; set; }
        public long LastSavedDate { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Returns false for null or non-RestProgramInfo arguments; string fields compare by value
        /// through ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            var info = obj as RestProgramInfo;
            return (info != null) &&
                   (this.Name == info.Name) &&
                   (this.Description == info.Description) &&
                   (this.ProgramState == info.ProgramState) &&
                   (this.CreatedDate == info.CreatedDate) &&
                   (this.LastModifiedDate == info.LastModifiedDate) &&
                   (this.LastSavedDate == info.LastSavedDate);
        }

        public override int GetHashCode()
        {
            // Combines Name and the three timestamps with multiplier 31, leaving out Description
            // and ProgramState; equal objects still hash alike, and a null Name contributes 0.
            return (((((((this.Name != null ? this.Name.GetHashCode() : 0) * 31) +
                this.CreatedDate.GetHashCode()) * 31) +
                this.LastModifiedDate.GetHashCode()) * 31) +
                this.LastSavedDate.GetHashCode());
        }
    }
}
