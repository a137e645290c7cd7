/*
 * Value type holding the name, type, context, framework, link and description of one index entry.
 * Equality and hashing use all six properties, while ordering looks only at Name. So two entries
 * can sort as equal (CompareTo gives 0) yet differ under Equals. default(IndexDocumentEntry) has
 * every property null.
 */
using System;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Documents
{
    public struct IndexDocumentEntry : IEquatable<IndexDocumentEntry>, IComparable<IndexDocumentEntry>, IComparable
    {
        #region Properties

        public string Name { get; set; }

        public string Type { get; set; }

        public string Context { get; set; }

        public string Framework { get; set; }

        public Uri Uri { get; set; }

        public string Description { get; set; }

        #endregion Properties

        #region IEquatable<IndexDocumentEntry>

        public override bool Equals(object obj)
        {
            if (!(obj is IndexDocumentEntry))
                return false;
            return Equals((IndexDocumentEntry)obj);
        }

        public override int GetHashCode()
        {
            int hashCode = 17;
            // Each property is folded in by multiplying by 23 and adding its hash, starting from
            // 17. A null property adds 0, so two entries whose properties are all null hash alike.
            hashCode = hashCode * 23 + (Name != null ? Name.GetHashCode() : 0);
            hashCode = hashCode * 23 + (Type != null ? Type.GetHashCode() : 0);
            hashCode = hashCode * 23 + (Context != null ? Context.GetHashCode() : 0);
            hashCode = hashCode * 23 + (Framework != null ? Framework.GetHashCode() : 0);
            hashCode = hashCode * 23 + (Uri != null ? Uri.GetHashCode() : 0);
            hashCode = hashCode * 23 + (Description != null ? Description.GetHashCode() : 0);
            return hashCode;
        }

        public static bool operator ==(IndexDocumentEntry left, IndexDocumentEntry right)
        {
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);
            return left.Equals(right);
        }

        public static bool operator !=(IndexDocumentEntry left, IndexDocumentEntry right)
        {
            return !(left == right);
        }

        public bool Equals(IndexDocumentEntry other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Properties are compared with object.Equals, so two nulls match and strings compare
            // by value, ordinally and case-sensitively.
            if (!object.Equals(other.Name, Name)) return false;
            if (!object.Equals(other.Type, Type)) return false;
            if (!object.Equals(other.Context, Context)) return false;
            if (!object.Equals(other.Framework, Framework)) return false;
            if (!object.Equals(other.Uri, Uri)) return false;
            if (!object.Equals(other.Description, Description)) return false;
            return true;
        }

        #endregion IEquatable<IndexDocumentEntry>

        #region IComparable<IndexDocumentEntry>

        public int CompareTo(IndexDocumentEntry other)
        {
            // The comparison is ordinal, so "Zeta" sorts before "alpha" because uppercase code
            // points come first. A null Name sorts before any non-null one.
            return string.Compare(Name, other.Name, StringComparison.Ordinal);
        }

        public int CompareTo(object obj)
        {
            // Anything that is not a boxed IndexDocumentEntry, null included, throws instead of
            // being ordered.
            if (!(obj is IndexDocumentEntry))
                throw new ArgumentException("Object is not a ApiIndexEntry");
            return CompareTo((IndexDocumentEntry)obj);
        }
        #endregion IComparable<IndexDocumentEntry>
    }
}
