/*
 * Splits command-line arguments into a case-folded table of named parameters, each mapped to a
 * list of its values. ProcessCommandLine walks the arguments in order and remembers the most
 * recent parameter name, so later bare words are appended to that name's list. A bare word seen
 * before any name is kept under the key "@" only when there are one or two arguments. Parameters
 * and the indexer read the table built by the last call, and both stay null until
 * ProcessCommandLine has run.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;

namespace BOT
{
    internal class CmdLineParser
    {
        /// <summary>
        /// Keys are lowercased parameter names or "@"; every value is an ArrayList of strings.
        /// </summary>
        private Hashtable _parameters;

        public CmdLineParser()
        {
        }

        ~CmdLineParser()
        {
        }

        /// <summary>
        /// 属性参数。该属性获取加载到这个命令解析器中的所有参数的集合。
        /// </summary>
        public Hashtable Parameters
        {
            get
            {
                return _parameters;
            }
        }

        /// <summary>
        /// 该方法获得父类进程启动时从系统获得的参数并将之传入该命令解析器中，由该命令解析器进行解析。
        /// </summary>
        /// <param name="args">调用启动时传入的参数。</param>
        public void ProcessCommandLine(string[] args)
        {
            // build a hash table of all parameters
            _parameters = new Hashtable();

            // 处理参数匹配符
            Regex splitter = new Regex(@"^-|^/|=",
              RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Strips one optional leading and one optional trailing quote, so a value written in
            // quotes as "Joe W" comes back as Joe W; the lazy group leaves the closing quote to
            // the optional match.
            Regex remover = new Regex(@"^['""]?(.*?)['""]?$",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

            // 开始逐个传入的参数进行处理
            string curParam = null;         // 记录当前分析的参数

            // Placeholder until a parameter is seen; values go through it only after curParam is
            // set, and by then it points at the list stored in the table.
            ArrayList parms = new ArrayList();            // 记录当前参数的值清单

            foreach (string arg in args)
            {
                // The splitter cuts at a leading - or / and at =, giving at most three parts:
                // "-name" yields "" and "name", "/name=Joe=X" yields "", "name" and "Joe=X", and
                // "a=b" yields "a" and "b".
                string[] parts = splitter.Split(arg, 3);
                switch (parts.Length)
                {
                    //若解析的结果参数无开始标志则说明这是一个值，则先尝试用其名字存储；是则尝试
                    //用路径存储
                    case 1:
                        // Found a value (for the last parameter 
                        // found (space separator))
                        if (curParam != null)
                        {
                            parms.Add(remover.Replace(parts[0], "$1"));
                        }
                        else if (args.GetLength(0) == 1)
                        {
                            // With a single argument this is the only entry, so the key "@" cannot
                            // already exist.
                            parms = new ArrayList();
                            _parameters.Add("@", parms);

                            parms.Add(parts[0]);
                        }
                        else
                        {
                            // With exactly two arguments, a bare word goes under "@" unless it
                            // ends in .exe or equals the program's own path; any other bare word
                            // before the first parameter name is dropped. Values under "@" keep
                            // their quotes.
                            if (args.GetLength(0) == 2
                              && Path.GetExtension(arg).ToLower() != ".exe"
                              && arg != Environment.GetCommandLineArgs()[0])
                            {
                                // Reuses an existing "@" list so both values of a two-argument
                                // call can collect there.
                                parms = _parameters["@"] as ArrayList ?? new ArrayList();
                                if (!_parameters.ContainsKey("@"))
                                {
                                    _parameters.Add("@", parms);
                                }

                                parms.Add(parts[0]);
                            }
                        }
                        break;

                    //若解析出的参数有开头标志此时分以下情形：该初始标题之后有空格或者有其它的符号匹配，如"="
                    //有空格则直接用其参数存储
                    case 2:
                        // Found a parameter in the format 
                        // Param1 or /Param1

                        if (string.IsNullOrEmpty(parts[0]))
                        {
                            // Names are lowercased, so /Name and -name share one entry, and a
                            // repeated name reuses the same list.
                            curParam = parts[1].ToLowerInvariant();
                            parms = _parameters[curParam] as ArrayList ?? new ArrayList();
                            if (!_parameters.ContainsKey(curParam))
                            {
                                _parameters.Add(curParam, parms);
                            }
                        }
                        else
                        {
                            // An argument such as a=b without a leading mark splits in two with a
                            // non-empty first part; it is kept whole, quotes stripped, as a value
                            // of the current parameter.
                            if (curParam != null)
                            {
                                // Found another value (for the last 
                                // parameter found (space separator))
                                parms.Add(remover.Replace(arg, "$1"));
                            }
                        }
                        break;

                    //此种情形为，参数开头标识后直接有参数值存在，如-Name="Joe Wl"情形，则强行将后面的参数给匹配出来
                    case 3:
                        // Found a parameter in the format 
                        // Param1=Value1
                        // Turn into key/value pair
                        // Remember the parameter name
                        curParam = parts[1].ToLowerInvariant();
                        // The value is added before the list is put in the table, so a first
                        // occurrence creates the entry and later ones append; for example -x=1
                        // -x=2 gives x with values 1 and 2.
                        parms = _parameters[curParam] as ArrayList ?? new ArrayList();
                        parms.Add(remover.Replace(parts[2], "$1"));
                        if (!_parameters.ContainsKey(curParam))
                        {
                            _parameters.Add(curParam, parms);
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        //通过param得到其数组型的Value
        public ArrayList this[string param]
        {
            get
            {
                // Keys are stored lowercase, so the caller must pass a lowercase name; an absent
                // name yields null.
                return _parameters[param] as ArrayList;
            }
        }
    }
}
