using System;
using EnvDTE;
using System.Collections;

namespace IBM.Data.Tools.CommandCache.nongui
{
    public class CodeClassWrapper
	{
        protected CodeModelWrapper parentFile;
        protected EnvDTE.CodeClass codeClass;
        protected SortedList methodList;

        /// <summary>
        /// Assigns codeClass before calling GetMethods, which reads it through VSCdClass. The
        /// method list is built only once here, so members added to the class later do not appear
        /// unless ListOfAllMethods is reassigned. GetMethods is virtual, so an override runs before
        /// the subclass constructor body.
        /// </summary>
        public CodeClassWrapper(CodeModelWrapper parent, EnvDTE.CodeClass codeClass)
		{
            Parent = parent;
            this.codeClass = codeClass;
            ListOfAllMethods = GetMethods();
		}

        public virtual SortedList GetMethods()
        {
            SortedList aList;
            CodeFunction AFunction;
            MethodWrapper method;
            aList = new SortedList();

            // Needs a non-null codeClass, since Members is read without the null check that Name
            // and the other getters make.
            foreach (CodeElement aClassMember in VSCdClass.Members)
            {
                // Keeps only function elements; properties, fields and nested types are skipped.
                if (aClassMember.Kind == EnvDTE.vsCMElement.vsCMElementFunction)
                {
                    AFunction = (CodeFunction)aClassMember;
                    method = new MethodWrapper(this, AFunction);
                    // SortedList.Add throws ArgumentException when two MethodWrappers give the
                    // same Key, which makes construction fail. It throws ArgumentNullException for
                    // a null key.
                    aList.Add(method.Key, method);
                }
            }
            return aList;
        }

        public SortedList ListOfAllMethods
        {
            get
            {
                return this.methodList;
            }
            set
            {
                this.methodList = value;
            }
        }

        public CodeClass VSCdClass
        {
            get
            {
                return this.codeClass;
            }
            set
            {
                this.codeClass = value;
            }
        }

        public string ID
        {
            get
            {
                // Joins the project FullName, the item Name and the class FullName with dots, with
                // no null checks. For example, project "C:\p\App.csproj", item "Order.cs" and
                // class "Shop.Order" give "C:\p\App.csproj.Order.cs.Shop.Order".
                return Parent.VSFileCodeModel.Parent.ContainingProject.FullName + "." + Parent.VSFileCodeModel.Parent.Name + "." + Name;
            }
        }

        public string Name
        {
            get
            {
                if (codeClass == null)
                {
                    return null;
                }
                // FullName includes the enclosing namespaces, unlike ClassNameAlone, which returns
                // only the short Name.
                return codeClass.FullName;
            }
        }

        public string ClassNameAlone
        {
            get
            {
                if (codeClass == null)
                {
                    return null;
                }
                return codeClass.Name;
            }
        }

        public CodeModelWrapper Parent
        {
            get
            {
                return this.parentFile;
            }
            set
            {
                this.parentFile = value;
            }
        }

        public string ClassNameSpace
        {
            get
            {
                if (codeClass == null)
                {
                    return null;
                }
                CodeNamespace aCodeNameSpace;
                // A class nested in another class, or declared outside any namespace, has a parent
                // that is not a CodeNamespace, so the property returns null.
                aCodeNameSpace = codeClass.Parent as CodeNamespace;
                if (aCodeNameSpace == null)
                {
                    return null;
                }
                return aCodeNameSpace.FullName;
            }
        }

        /// <summary>
        /// The base class has no root namespace and returns null; RootNamespaceClassWrapper
        /// overrides this to read it from the project.
        /// </summary>
        public virtual string RootNameSpace
        {
            get
            {
                return null;
            }
        }
	}

    /// <summary>
    /// Adds no members; the subtype alone sets these instances apart from the base wrapper.
    /// </summary>
    public class DerivedClassWrapper : CodeClassWrapper
    {
        public DerivedClassWrapper(CodeModelWrapper parent, EnvDTE.CodeClass codeClass)
            : base(parent, codeClass)
        {
        }
    }

    public class RootNamespaceClassWrapper : CodeClassWrapper
    {
        public RootNamespaceClassWrapper(CodeModelWrapper parent, EnvDTE.CodeClass codeClass)
            : base(parent, codeClass)
        {
        }

        public override string RootNameSpace
        {
            get
            {
                if (codeClass == null)
                {
                    return null;
                }

                EnvDTE.ProjectItem anItem;
                EnvDTE.Project aProject;
                anItem = codeClass.ProjectItem;
                if (anItem == null)
                {
                    return null;
                }
                aProject = anItem.ContainingProject;
                if (aProject == null)
                {
                    return null;
                }
                string aNamespace = null;
                try
                {
                    // Any exception while reading the project property gives null. This covers a
                    // project with no "RootNamespace" property and a null Value at the ToString
                    // call.
                    EnvDTE.Property prop = aProject.Properties.Item("RootNamespace");
                    if (prop != null)
                    {
                        aNamespace = prop.Value.ToString();
                    }
                }
                catch (Exception)
                {
                    aNamespace = null;
                }
                return aNamespace;
            }
        }
    }

    /// <summary>
    /// Adds no members beyond DerivedClassWrapper and is distinguished only by its type.
    /// </summary>
    public class LeafClassWrapper : DerivedClassWrapper
    {
        public LeafClassWrapper(CodeModelWrapper parent, EnvDTE.CodeClass codeClass)
            : base(parent, codeClass)
        {
        }
    }
}
