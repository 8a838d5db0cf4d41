/*
 * Language-specific subclasses of DataSetCodeGenerator for C#, Visual Basic and a property-setter
 * variant that reports J#. Each constructor sets the inherited codeDomProvider so that generated
 * code comes out in that language, and Language returns the matching ProjectLanguage value.
 * FindContextClass finds the class named ClassContextName in fileCodeModel and looks up its member
 * named InsertionRoutineName; the C# version also looks up a member named after the class. The
 * Visual Basic generator creates the insertion routine by editing the class text in the editor,
 * after rendering localized comments through the CodeDOM generator. The property generator
 * expresses property access as get_ and set_ method calls.
 */
using System;
using System.ComponentModel.Design;
using EnvDTE;  
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using System.IO;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Xml;


//======================================================================//

namespace IBM.Data.Tools.CommandCache.nongui
{
    //==================================================================//



    public class CSharpCodeGenerator : DataSetCodeGenerator
    {
        /// <summary>
        /// The base constructor has already run when this body executes, so codeDomProvider holds
        /// the C# provider only from this line on.
        /// </summary>
        public CSharpCodeGenerator(_DTE theDTE, Document doc, IDesignerHost host, Window win) : base(theDTE, doc, host, win)
        {
            codeDomProvider = new CSharpCodeProvider();
            return;
        }
            
          // ^ ensures ProjectLanguage.CSharp == result;
        

        public override System.Enum Language
        {
            get
            {
                
                return DataSetCodeGenerator.ProjectLanguage.CSharp;

            }
        }


        /// <summary>
        /// Searches only classes directly inside top-level namespaces; a class declared at file
        /// level is not found, and all out values stay null then.
        /// </summary>
        protected override CodeClass FindContextClass(out CodeFunction insertionRoutine, out CodeFunction secondary)
        {
            CodeClass cc = null;
            insertionRoutine = null;
            secondary = null;


            foreach (CodeElement ce in fileCodeModel.CodeElements)
            {


                //find namespace
                if (ce.Kind == vsCMElement.vsCMElementNamespace)
                {
                    //find class
                    foreach (CodeElement ce2 in ((EnvDTE.CodeNamespace)ce).Members)
                    {
                        // The first class whose name matches wins, because the return below ends
                        // the search.
                        if (ce2.Kind == vsCMElement.vsCMElementClass && ce2.Name == ClassContextName)
                        {
                            cc = (CodeClass)ce2;

                            //try to find member functions
                            try
                            {
                                // Item throws when the named member is absent. The insertion
                                // routine is fetched first, so a class without a constructor of
                                // its own still gives its routine.
                                insertionRoutine = (CodeFunction)cc.Members.Item(InsertionRoutineName);
                                secondary = (CodeFunction)cc.Members.Item(ClassContextName);

                            }
                            catch (Exception)
                            {
                                // A missing member is reported as null; a missing insertion routine
                                // leaves both null, so the caller can create it.
                                secondary = null;
                            }

                            return cc;

                        }

                    }

                }

            }

            // Null when no top-level namespace holds a class with the context name.
            return cc;

        }





    }


    //==================================================================//



    public class VisualBasicCodeGenerator : DataSetCodeGenerator
    {
        public VisualBasicCodeGenerator(_DTE theDTE, Document doc, IDesignerHost host, Window win) : base(theDTE, doc, host, win)
        {
            // Visual Basic output from the inherited generation code comes from this provider.
            codeDomProvider = new VBCodeProvider();
            return;
        }



        // ^ ensures ProjectLanguage.VisualBasic == result;
        

        public override System.Enum Language
        {
            get
            {
                
                return DataSetCodeGenerator.ProjectLanguage.VisualBasic;

            }
        }


        public override string LocalVarPrefix
        {
            get
            {
                // Visual Basic's instance qualifier, in place of the one the base class supplies.
                return "Me.";
            }
        }


        /// <summary>
        /// VB Handling
        /// </summary>
        protected override void InitializeVariable(CodeVariable cv, string constructor)
        {
            //just set varables to default null


            return;
        }

        public override string GetNullKeyword()
        {
            // Visual Basic's null literal.
            return "Nothing";
        }



        private string getInsertionFunctionCode
        {
            get
            {
                // Text of an empty private Sub with CRLF line ends. For example, a routine name X
                // gives " Private Sub X()\r\n End Sub \r\n". It is inserted as plain text, so the
                // code model sees it only after the editor parses the edit.
                return " Private Sub " + InsertionRoutineName + "()\r\n End Sub \r\n";
            }
        }








        /// <summary>
        /// Builds the routine by editing text, not through code model calls. It renders two comment
        /// blocks into memory, inserts a call to the routine after MyBase.New(), inserts the
        /// comment block and an empty Sub after the components field declaration, reformats the
        /// class body and then fetches the new member. The inherited codeClass must be set, and the
        /// class text must contain both patterns.
        /// </summary>
        protected override CodeFunction CreateInsertionRoutine()
        {
            string txtAddInsertionCodeComment = IBM.Data.Tools.Utilities.Common.CNLS.loadString("CODEGEN_IBM_ADO_GENCODE");

            string stemp;
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms);
            ICodeGenerator cg = codeDomProvider.CreateGenerator(sw);
            CodeGeneratorOptions cgo = new CodeGeneratorOptions();


            // Three localized lines joined by CRLF become one multi-line comment, which is placed
            // above the new Sub.
            stemp = IBM.Data.Tools.Utilities.Common.CNLS.loadString("CODEGEN_IBM_GEN_COMMENT_1") + "\r\n" +
                    IBM.Data.Tools.Utilities.Common.CNLS.loadString("CODEGEN_IBM_GEN_COMMENT_2") + "\r\n" +
                    IBM.Data.Tools.Utilities.Common.CNLS.loadString("CODEGEN_IBM_GEN_COMMENT_3");


            CodeCommentStatement cs = CreateCommentStatement(stemp);
            cg.GenerateCodeFromStatement(cs, sw, cgo);


            // The writer buffers its output, so it is flushed and the stream is rewound before the
            // reader can see the generated text.
            sw.Flush();
            ms.Seek(0, SeekOrigin.Begin);
            StreamReader sr = new StreamReader(ms);
            //grab code
            string code = sr.ReadToEnd();
            ms.Close();
            // A fresh stream and writer are used for the second comment so that its text doesn't
            // include the first.
            ms = new MemoryStream();
            sw = new StreamWriter(ms);

            // A single localized line that becomes the comment in front of the inserted call.
            stemp = IBM.Data.Tools.Utilities.Common.CNLS.loadString("CODEGEN_IBM_GEN_COMMENT_0");
            cs = CreateCommentStatement(stemp);
            cg.GenerateCodeFromStatement(cs, sw, cgo);

            sw.Flush();
            ms.Seek(0, SeekOrigin.Begin);
            sr = new StreamReader(ms);
            //grab code
            string initcomment = sr.ReadToEnd();


            //INSERT CLASS MEMBER CODE

            
            //find constructor routine
            var tp = codeClass.GetStartPoint(vsCMPart.vsCMPartBody);
            var ep = tp.CreateEditPoint();
            // Moving to the start of the document makes the search cover the whole file, not only
            // the text from the class body onward.
            ep.StartOfDocument();
            TextRanges tags = null;
            // Wildcard patterns: '*' matches any text.
            int flags = (int)vsFindOptions.vsFindOptionsWildcards;

            //replace in editor with this pattern

            //find routine Class.New()
            //set insertion point
            //insert ip construct call
            //find component routine
            //set insertion point to the
            //insert member method
            ep.FindPattern(@"MyBase.New()", flags, ref ep, ref tags);
            // ep is both the searching point and the end-point argument, and this insert goes at
            // ep: blank lines, the one-line comment, then the call statement.
            ep.Insert("\r\n\r\n\r\n" + initcomment + InsertionRoutineName + "()\r\n");



             
            //now  line by line search for private componets As framework...   and insert after first is hit




            tp = codeClass.GetStartPoint(vsCMPart.vsCMPartBody);
            var tp2 = tp.CreateEditPoint();
            tp2.StartOfDocument();
            tags = null;

            // The search starts from ep, which now sits after the inserted call, and tp2 receives
            // the match's end point, where the comment and the empty Sub go.
            ep.FindPattern(@"Private*components*As*System.ComponentModel.IContainer", flags, ref tp2, ref tags);
            tp2.Insert("\r\n\r\n" + code + getInsertionFunctionCode + "\r\n");

            //format
            var etp = codeClass.GetEndPoint(vsCMPart.vsCMPartBody).CreateEditPoint();
            // tp was fetched again from the class body start, so this reformats the whole body,
            // the new text included.
            tp2.MoveToPoint(tp);
            tp2.SmartFormat(etp);


            
            // Item throws if no member with the routine name exists after the edits.
            return (CodeFunction) codeClass.Members.Item(InsertionRoutineName);

        }



        /// <summary>
        /// Looks only at classes declared directly in the file, not inside namespaces, and
        /// secondary stays null in every case.
        /// </summary>
        protected override EnvDTE.CodeClass FindContextClass(out CodeFunction insertionRoutine, out CodeFunction secondary)
        {

            CodeClass cc = null;
            insertionRoutine = null;
            secondary = null;


            foreach (CodeElement ce in fileCodeModel.CodeElements)
            {


                //class might be under file code model directly
                if (ce.Kind == vsCMElement.vsCMElementClass)
                {                    
                    if(ce.Name == ClassContextName)
                    {
                        cc = (CodeClass)ce;
                        try
                        {
                            // A missing routine is reported as null through the catch, so the
                            // caller can create it.
                            insertionRoutine = (CodeFunction)cc.Members.Item(InsertionRoutineName);

                        }
                        catch (Exception)
                        {
                            insertionRoutine = null;

                        }

                        return cc;

                    }
                   
                }

            }


            return cc;

        }

        public override bool FindClassByName(CodeElements ces, string vsInsertionPoint, out string codeExpression)
        {
            // Hands the search, the insertion point name and the out expression to the shared
            // static helper unchanged.
            return DataSetCodeGenerator.FindClassInElements(ces, vsInsertionPoint, out codeExpression);
        }


    }


    //==================================================================//

    public class CSharpPropertyCodeGenerator : CSharpCodeGenerator
    {
        public CSharpPropertyCodeGenerator(_DTE theDTE, Document doc, IDesignerHost host, Window win)
            : base(theDTE, doc, host, win)
        {

        }


        // ^ ensures ProjectLanguage.JSharp == result;
        

        public override System.Enum Language
        {
            get
            {
                
                // Reports J#, yet the C# constructor and class search are inherited, so code is
                // generated with the C# provider.
                return DataSetCodeGenerator.ProjectLanguage.JSharp;

            }
        }



        /// <summary>
        /// arguments holds (type, name) pairs and must have even length. For example,
        /// ["int","x","string","s"] gives l = 4 and two parameters, x of type int and s of type
        /// string. With an odd length, the last pair reads past the end and throws
        /// IndexOutOfRangeException.
        /// </summary>
        public override void GeneratePropertyMethod(string targetObject, string propertyName, string comment, string[] arguments, string assignType)
        {
            int i, k, l;
            XmlNode[] customParams;
            string vartype, varname;
            XmlNode setterCall;


            i = 0;
            k = 0;
            l = arguments.Length;
            customParams = new XmlNode[l / 2];

            while (i < l)
            {
                vartype = arguments[i++];
                varname = arguments[i++];
                customParams[k++] = AddMethodCallParam(varname, vartype, null);

            }

            // The setter is called as a method; for example, propertyName "Text" yields a call to
            // set_Text on targetObject with the collected parameters.
            setterCall = CreateMethodCallNode(targetObject,
                            GetUnchangedValue(propertyName),
                            null,
                            customParams);


            // The assignment is tagged with the name text of IBMVSAssignType.SETTER.
            AddAssignmentNode(targetObject, IBMVSAssignType.SETTER.ToString(), comment, null, setterCall);

        }


        public override string GetUnchangedName(string vname)
        {
            // A getter call expression; for example, "Text" gives "get_Text()".
            return "get_" + vname + "()";
        }

        public override string GetUnchangedValue(string vname)
        {
            // The bare method name with no parentheses, because the call node supplies the
            // argument list.
            return "set_" + vname;
        }

    }










}
