// Stand-in for the hidden string table `b.dn`, which is not part of this project. It decodes
// nothing: each member returns its own name.
#pragma warning disable CS8981
namespace b
{
    internal static class dn
    {
        internal static string 죞() { return nameof(죞); }
        internal static string 죞죵() { return nameof(죞죵); }
        internal static string 죞줙() { return nameof(죞줙); }
        internal static string 죞줛() { return nameof(죞줛); }
        internal static string 죞줡() { return nameof(죞줡); }
        internal static string 죞줥() { return nameof(죞줥); }
        internal static string 죞줰() { return nameof(죞줰); }
        internal static string 죞쥁() { return nameof(죞쥁); }
        internal static string 죞쥅() { return nameof(죞쥅); }
        internal static string 죞쥍() { return nameof(죞쥍); }
        internal static string 죞쥒() { return nameof(죞쥒); }
        internal static string 죣() { return nameof(죣); }
        internal static string 죣죫() { return nameof(죣죫); }
        internal static string 죣죱() { return nameof(죣죱); }
        internal static string 죣죶() { return nameof(죣죶); }
        internal static string 죣줅() { return nameof(죣줅); }
        internal static string 죣줏() { return nameof(죣줏); }
        internal static string 죣줤() { return nameof(죣줤); }
        internal static string 죣줫() { return nameof(죣줫); }
        internal static string 죣줮() { return nameof(죣줮); }
        internal static string 죣줱() { return nameof(죣줱); }
        internal static string 죣줶() { return nameof(죣줶); }
        internal static string 죣쥀() { return nameof(죣쥀); }
        internal static string 죣쥈() { return nameof(죣쥈); }
        internal static string 죣쥌() { return nameof(죣쥌); }
        internal static string 죣쥏() { return nameof(죣쥏); }
        internal static string 죭() { return nameof(죭); }
        internal static string 죮() { return nameof(죮); }
        internal static string 죹() { return nameof(죹); }
        internal static string 줆죙() { return nameof(줆죙); }
        internal static string 줆죚() { return nameof(줆죚); }
        internal static string 줆죛() { return nameof(줆죛); }
        internal static string 줆죢() { return nameof(줆죢); }
        internal static string 줆죧() { return nameof(줆죧); }
        internal static string 줆죨() { return nameof(줆죨); }
        internal static string 줆죪() { return nameof(줆죪); }
        internal static string 줆죯() { return nameof(줆죯); }
        internal static string 줆죰() { return nameof(줆죰); }
        internal static string 줆죴() { return nameof(줆죴); }
        internal static string 줆죺() { return nameof(줆죺); }
        internal static string 줆죽() { return nameof(줆죽); }
        internal static string 줆줁() { return nameof(줆줁); }
        internal static string 줆줄() { return nameof(줆줄); }
        internal static string 줆줈() { return nameof(줆줈); }
        internal static string 줆줊() { return nameof(줆줊); }
        internal static string 줆줐() { return nameof(줆줐); }
        internal static string 줆줦() { return nameof(줆줦); }
        internal static string 줆줨() { return nameof(줆줨); }
        internal static string 줆쥁() { return nameof(줆쥁); }
        internal static string 줆쥄() { return nameof(줆쥄); }
        internal static string 줍() { return nameof(줍); }
        internal static string 줍줩() { return nameof(줍줩); }
        internal static string 줕() { return nameof(줕); }
        internal static string 줟() { return nameof(줟); }
        internal static string 줢() { return nameof(줢); }
        internal static string 줢줥() { return nameof(줢줥); }
        internal static string 줳() { return nameof(줳); }
        internal static string 줵() { return nameof(줵); }
        internal static string 줵줇() { return nameof(줵줇); }
        internal static string 줵줌() { return nameof(줵줌); }
        internal static string 줵줼() { return nameof(줵줼); }
        internal static string 줹() { return nameof(줹); }
        internal static string 줹줺() { return nameof(줹줺); }
        internal static string 줹쥐() { return nameof(줹쥐); }
        internal static string 쥇() { return nameof(쥇); }
        internal static string 쥎() { return nameof(쥎); }
    }
}
