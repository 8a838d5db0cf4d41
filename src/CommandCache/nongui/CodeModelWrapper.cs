/*
 * Wraps a Visual Studio FileCodeModel so callers can map the classes of one source file in a way
 * that fits its language. Create reads the language of the project that holds the file and returns
 * the C#, Visual Basic or J# subclass, or else the base wrapper, whose GetElementMap returns null.
 * GetElementMap walks the file's code elements and fills a SortedList keyed by each class
 * wrapper's ID. C# and J# look at classes at file level and classes directly inside a namespace,
 * while Visual Basic also recurses into nested namespaces. MethodWrapper pairs a CodeFunction with
 * its owning CodeClassWrapper and a ParameterSet, and builds text keys from the return type, name
 * and parameter ID.
 */
using System;
using System.ComponentModel.Design;
using EnvDTE;  
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using System.CodeDom;
using System.CodeDom.Compiler;
using VSLangProj;
using System.Collections;


//======================================================================//

namespace IBM.Data.Tools.CommandCache.nongui
{
    //==================================================================//

    public class CodeModelWrapper
    {

        /// <summary>
        /// The file model that every wrapper reads through VSFileCodeModel; the constructor stores
        /// it unchecked, and only Create turns a null model into a null wrapper.
        /// </summary>
        private FileCodeModel fcm;


        public CodeModelWrapper(FileCodeModel fcm)
        {
            this.fcm = fcm;
        }


        //properties

        public virtual string Language
        {
            get
            {
                // Fallback language name used when the project's language matches none of the
                // three handled cases.
                return DataSetCodeGenerator.UnknownLanguageName;
            }
        }


        public FileCodeModel VSFileCodeModel
        {
            get
            {
                return fcm;
            }
        }



        //methods
        public virtual SortedList GetElementMap()
        {
            // The base wrapper yields no map at all, not an empty one, so callers must handle
            // null.
            return null;
        }



        public static CodeModelWrapper Create(FileCodeModel fcm)
        {
            // Returning early keeps fcm.Parent from being dereferenced on a null model, so callers
            // of Create must check for a null wrapper.
            if (fcm == null)
            {
                return null;
            }

            // The language comes from the project that contains the file's item, not from the file
            // itself.
            System.Enum language = DataSetCodeGenerator.GetProjectLanguage(fcm.Parent.ContainingProject);

            if (language.Equals(DataSetCodeGenerator.ProjectLanguage.CSharp))
            {
                return new CSharpCodeModelWrapper(fcm);
            }

            if (language.Equals(DataSetCodeGenerator.ProjectLanguage.VisualBasic))
            {
                return new VisualBasicCodeModelWrapper(fcm);
            }

            // J# gets a subclass that reuses the C# class search but wraps each class differently.
            if (language.Equals(DataSetCodeGenerator.ProjectLanguage.JSharp))
            {
                return new JSharpCodeModelWrapper(fcm);
            }

            // Any other language gets the base wrapper.
            return new CodeModelWrapper(fcm);
        }

    }


    //==================================================================//

    public class CSharpCodeModelWrapper : CodeModelWrapper
    {

        public CSharpCodeModelWrapper(FileCodeModel fcm) : base(fcm) 
        {
            return;
        }


        //properties

        public override string Language
        {
            get
            {
                // "CSharp" is one of the two strings FullID checks before it adds "static".
                return "CSharp";
            }
        }



        //methods
        public override SortedList GetElementMap()
        {
            // Keys are class wrapper IDs; if two classes produce the same ID, SortedList.Add
            // throws ArgumentException and no map is returned.
            SortedList slist = new SortedList();

            

            // Only two levels are visited: classes directly in the file and classes directly
            // inside a top-level namespace; namespaces nested deeper are skipped.
            foreach (CodeElement ce in VSFileCodeModel.CodeElements)
            {

                //find namespace
                if (ce.Kind == vsCMElement.vsCMElementNamespace)
                {
                    //find class
                    foreach (CodeElement ce2 in ((EnvDTE.CodeNamespace)ce).Members)
                    {

                        if (ce2.Kind == vsCMElement.vsCMElementClass)
                        {
                            // Goes through the virtual WrapClass so that the J# subclass can
                            // supply LeafClassWrapper while keeping this walk.
                            DerivedClassWrapper ct = WrapClass((CodeClass)ce2);
                            slist.Add(ct.ID, ct);

                        }


                    }

                }
                //class might be under file code model directly
                else if (ce.Kind == vsCMElement.vsCMElementClass)
                {
                    DerivedClassWrapper ct = WrapClass((CodeClass)ce);
                    slist.Add(ct.ID, ct);

                }

            }

                    

            return slist;


        }


        /// <summary>
        /// The wrapper that GetElementMap lists a class in.
        /// </summary>
        protected virtual DerivedClassWrapper WrapClass(CodeClass cc)
        {
            return new DerivedClassWrapper(this, cc);
        }


    }

    //==================================================================//

    public class VisualBasicCodeModelWrapper : CodeModelWrapper
    {

        public VisualBasicCodeModelWrapper(FileCodeModel fcm) : base(fcm) { }


        public override string Language
        {
            get { return "Visual Basic"; }
        }





        //methods
        public override SortedList GetElementMap()
        {
            SortedList slist = new SortedList();
            

            // findclasses fills the list it is given and returns that same list.
            return this.findclasses(slist, VSFileCodeModel.CodeElements);


        }




        /// <summary>
        /// Recursive search. Classes at this level are added, classes directly inside each
        /// namespace are added, and each namespace found inside a namespace is searched again. For
        /// example, with namespace A holding namespace B holding class C, the inner loop meets B,
        /// and the recursive call on B's members adds C at the first class check.
        /// </summary>
        SortedList findclasses(SortedList slist, CodeElements ces)
        {

            foreach (CodeElement ce in ces)
            {

                if (ce.Kind == vsCMElement.vsCMElementClass)
                {
                    // Visual Basic classes are wrapped as RootNamespaceClassWrapper at every
                    // depth.
                    RootNamespaceClassWrapper ct = new RootNamespaceClassWrapper(this, (CodeClass)ce);
                    slist.Add(ct.ID, ct);

                }
                if (ce.Kind == vsCMElement.vsCMElementNamespace)
                {
                    EnvDTE.CodeNamespace ns = (EnvDTE.CodeNamespace)ce;
                    foreach (CodeElement ce2 in ns.Members)
                    {

                        if (ce2.Kind == vsCMElement.vsCMElementClass)
                        {

                            RootNamespaceClassWrapper ct = new RootNamespaceClassWrapper(this, (CodeClass)ce2);
                            slist.Add(ct.ID, ct);

                        }

                        if (ce2.Kind == vsCMElement.vsCMElementNamespace)
                        {
                            EnvDTE.CodeNamespace ens = (EnvDTE.CodeNamespace)ce2;
                            findclasses(slist, ens.Members);
                        }

                    }

                }

            }






            return slist;
        }


    }


    //==================================================================//

    public class JSharpCodeModelWrapper : CSharpCodeModelWrapper
    {

        public JSharpCodeModelWrapper(FileCodeModel fcm) : base(fcm) { }


        public override string Language
        {
            // "JSharp" is neither of the strings FullID checks, so no static or shared word is
            // added for it.
            get { return "JSharp"; }
        }



        // Classes at file level and in packages are found as in C#, each as a LeafClassWrapper.
        protected override DerivedClassWrapper WrapClass(CodeClass cc)
        {
            return new LeafClassWrapper(this, cc);
        }

    }




    //==================================================================//
    //==================================================================//


    public class MethodWrapper
    {

        /// <summary>
        /// Owning class wrapper; FullID reaches the language through Parent.Parent.
        /// </summary>
        private CodeClassWrapper cc;
        private EnvDTE.CodeFunction vsMethod;

        //properties
        private ParameterSet pm;





        //constructors  
        public MethodWrapper(CodeClassWrapper Parent, EnvDTE.CodeFunction VSMethod)
        {
            // Parent and VSMethod are assigned before the ParameterSet is built with this, so both
            // are already set when it is constructed.
            this.Parent = Parent;
            this.VSMethod = VSMethod;


            this.Parameters = new ParameterSet(this); 

        }



        //========================== PROPERTIES

        //properties

        public ParameterSet Parameters
        {

            get
            {
                return pm;
            }

            set
            {
                pm = value;
            }
        }


        public EnvDTE.CodeFunction VSMethod
        {
            get
            {
                return vsMethod;
            }
            set
            {
                vsMethod = value;
            }
        }

        public string Name
        {
            get
            {
                return VSMethod.Name;
            }
        }




        public string Key
        {
            get
            {
                // Leaves out access and static or shared, unlike FullID. For example, a method
                // Fill returning int whose parameter ID is "p" gives "int Fill ( p ) ", with the
                // trailing space.
                return VSMethod.Type.AsString + " "+ Name + " ( " + Parameters.ID + " ) " ;
            }
        }

        public string FullID
        {
            get
            {
                //if public, add public
                //if static, add static
                //if shared, add shared
                string result = "";


                // Only public access adds a word; private, protected and other levels add nothing.
                if (VSMethod.Access.Equals(EnvDTE.vsCMAccess.vsCMAccessPublic))
                {
                    result += "public ";
                }

                // Shared methods get "static " or "shared " only when the language string matches
                // exactly; otherwise no word is added.
                if (VSMethod.IsShared)
                {
                    if (Parent.Parent.Language.Equals("CSharp"))
                    {
                        result+= "static ";
                    }
                    else if (Parent.Parent.Language.Equals("Visual Basic"))
                    {
                        result += "shared ";


                    }
                }


                

                // For example, a public static C# method GetData returning string with parameter
                // ID "s" gives "public static string GetData ( s ) ".
                return result + VSMethod.Type.AsString + " " + Name + " ( " + Parameters.ID + " ) " ;
            }
        }



        public CodeClassWrapper Parent
        {
            get
            {
                return cc;
            }

            set
            {
                cc = value;
            }
        }


    }
}
