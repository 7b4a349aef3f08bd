// Does a host's part for the classes a host loads (COM clients, the Clarion host of the
// [DllExport] functions, forms that take a control): creates the class or calls the static
// member by reflection and prints what comes back.
//   mono HostCall.exe <assembly> <Namespace.Class> <Member|-> [Name=value] [new:arg] [args...]
// Name=value sets a public field or property of that name before the call; new:arg is handed to
// the constructor; the other arguments go to the member, converted to its parameter types (ref and
// out parameters take one argument each and are printed after the call). A control or a form is
// then shown (a control on a plain Form); HOSTCALL_SECONDS closes it after that many seconds, and
// closes each message box or dialog that a call opens after as many seconds (printing its text).
// then:Member calls a further member on the same instance, with the arguments that follow it; once a
// call returns an object of the called library (a factory's product), the then: calls after it go to
// that object. With HOSTCALL_SECONDS each then: call waits that long first, and the last one after it
// (e.g. while a reader scans, or for a result reported later).
// An argument for an interface or abstract parameter names the class of that library to create.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace HostCall
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: HostCall.exe <assembly> <Namespace.Class> <Member|-> [Name=value] [new:arg] [args...]");
                return 2;
            }
            // Dependencies that are looked up by name (e.g. a resource reader type) load from the assembly's folder.
            string folder = Path.GetDirectoryName(Path.GetFullPath(args[0]));
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string path = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
            Type type = Assembly.LoadFrom(args[0]).GetType(args[1], true);
            string member = args[2];
            var settings = new List<KeyValuePair<string, string>>();
            // Namespace.Class.Member=value sets a static of another class first, as a host program does
            // (e.g. a shared connection).
            var statics = new List<KeyValuePair<MemberInfo, string>>();
            var ctorArgs = new List<string>();
            var callArgs = new List<string>();
            var argsTo = callArgs;
            var thenCalls = new List<KeyValuePair<string, List<string>>>();
            foreach (string arg in args.Skip(3))
            {
                int eq = arg.IndexOf('=');
                if (arg.StartsWith("then:"))
                    thenCalls.Add(new KeyValuePair<string, List<string>>(arg.Substring(5), argsTo = new List<string>()));
                else if (arg.StartsWith("new:"))
                    ctorArgs.Add(arg.Substring(4));
                else if (eq > 0 && FindSettable(type, arg.Substring(0, eq)) != null)
                    settings.Add(new KeyValuePair<string, string>(arg.Substring(0, eq), arg.Substring(eq + 1)));
                else if (eq > 0 && FindStatic(type.Assembly, arg.Substring(0, eq)) != null)
                    statics.Add(new KeyValuePair<MemberInfo, string>(FindStatic(type.Assembly, arg.Substring(0, eq)), arg.Substring(eq + 1)));
                else
                    argsTo.Add(arg);
            }
            // Mono keeps a web request's connection until its response is closed (.NET frees it once read
            // to the end); host calls that read responses without closing them would wait after two.
            System.Net.ServicePointManager.DefaultConnectionLimit = 64;
            if (int.TryParse(Environment.GetEnvironmentVariable("HOSTCALL_SECONDS"), out int wait))
                CloseDialogs(wait);
            try
            {
                foreach (var setting in statics)
                {
                    if (setting.Key is FieldInfo field)
                        field.SetValue(null, ConvertTo(setting.Value, field.FieldType));
                    else
                        ((PropertyInfo)setting.Key).SetValue(null, ConvertTo(setting.Value, ((PropertyInfo)setting.Key).PropertyType));
                }
                MethodInfo method = member == "-" ? null : FindMethod(type, member, callArgs.Count);
                object instance = null;
                if (method == null || !method.IsStatic)
                {
                    ConstructorInfo ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == ctorArgs.Count);
                    if (ctor == null)
                        throw new MissingMethodException(type.FullName, ".ctor with " + ctorArgs.Count + " arguments");
                    instance = ctor.Invoke(Convert(ctorArgs, ctor.GetParameters()));
                }
                foreach (var setting in settings)
                {
                    MemberInfo target = FindSettable(type, setting.Key);
                    if (target is FieldInfo field)
                        field.SetValue(field.IsStatic ? null : instance, ConvertTo(setting.Value, field.FieldType));
                    else
                    {
                        var property = (PropertyInfo)target;
                        property.SetValue(instance, ConvertTo(setting.Value, property.PropertyType));
                    }
                }
                object result = null;
                if (method != null)
                    result = Call(method, instance, callArgs);
                else if (member != "-")
                {
                    MemberInfo value = FindSettable(type, member) ?? throw new MissingMemberException(type.FullName, member);
                    Console.WriteLine(member + ": " + Show(value is FieldInfo f ? f.GetValue(instance) : ((PropertyInfo)value).GetValue(instance)));
                }
                object callee = instance;
                Type calleeType = type;
                foreach (var call in thenCalls)
                {
                    if (result != null && result.GetType().Assembly == type.Assembly)
                    {
                        callee = result;
                        calleeType = result.GetType();
                    }
                    Console.WriteLine("then " + call.Key);
                    if (wait > 0)
                        System.Threading.Thread.Sleep(wait * 1000);
                    result = Call(FindMethod(calleeType, call.Key, call.Value.Count) ?? throw new MissingMethodException(calleeType.FullName, call.Key), callee, call.Value);
                }
                if (wait > 0 && thenCalls.Count > 0)
                    System.Threading.Thread.Sleep(wait * 1000);
                foreach (var setting in settings)
                {
                    MemberInfo target = FindSettable(type, setting.Key);
                    Console.WriteLine(setting.Key + ": " + Show(target is FieldInfo f ? f.GetValue(instance) : ((PropertyInfo)target).GetValue(instance)));
                }
                if (instance is Control control && !control.IsDisposed)
                    ShowControl(control);
                return 0;
            }
            catch (TargetInvocationException ex)
            {
                Console.WriteLine("exception: " + ex.InnerException);
                return 1;
            }
        }

        static object Call(MethodInfo method, object instance, List<string> args)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = Convert(args, parameters);
            object result = method.Invoke(instance, values);
            if (method.ReturnType != typeof(void))
                Console.WriteLine("return: " + Show(result));
            for (int i = 0; i < parameters.Length; i++)
                if (parameters[i].ParameterType.IsByRef)
                    Console.WriteLine(parameters[i].Name + ": " + Show(values[i]));
            return result;
        }

        // A message box or dialog has its own modal loop, so this timer ticks inside it.
        static void CloseDialogs(int seconds)
        {
            var timer = new Timer { Interval = seconds * 1000 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Console.WriteLine("message: " + (text != null ? text.GetValue(form) : form.Text));
                    form.Close();
                }
            };
            timer.Start();
        }

        static MemberInfo FindSettable(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase;
            return (MemberInfo)type.GetField(name, flags) ?? type.GetProperties(flags).FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        static MemberInfo FindStatic(Assembly assembly, string name)
        {
            int dot = name.LastIndexOf('.');
            if (dot < 0)
                return null;
            Type type = assembly.GetType(name.Substring(0, dot));
            foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
            {
                try { type = type ?? Assembly.Load(reference).GetType(name.Substring(0, dot)); }
                catch (IOException) { }
            }
            return type == null ? null : FindSettable(type, name.Substring(dot + 1));
        }

        static MethodInfo FindMethod(Type type, string name, int count)
        {
            var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.Name == name).ToList();
            return methods.FirstOrDefault(m => m.GetParameters().Length == count)
                ?? methods.FirstOrDefault(m => m.GetParameters().Count(p => !p.IsOptional) <= count && m.GetParameters().Length >= count);
        }

        static object[] Convert(List<string> args, ParameterInfo[] parameters)
        {
            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
                values[i] = i < args.Count ? ConvertTo(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
            return values;
        }

        static object ConvertTo(string text, Type type)
        {
            if (type.IsByRef)
                type = type.GetElementType();
            if (text == "null" && !type.IsValueType)
                return null;
            if (type == typeof(string) || type == typeof(object))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type.IsArray)
                return text.Length == 0 ? Array.CreateInstance(type.GetElementType(), 0) : ToArray(text.Split(','), type.GetElementType());
            if (type.IsInterface || type.IsAbstract)
                return Activator.CreateInstance(type.Assembly.GetType(text, true));
            if (type == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture);
            ConstructorInfo fromText = type.GetConstructor(new[] { typeof(string) });
            if (fromText != null)
                return fromText.Invoke(new object[] { text });
            return System.Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }

        static Array ToArray(string[] items, Type element)
        {
            Array array = Array.CreateInstance(element, items.Length);
            for (int i = 0; i < items.Length; i++)
                array.SetValue(ConvertTo(items[i], element), i);
            return array;
        }

        static string Show(object value)
        {
            if (value == null)
                return "null";
            if (value is string || !(value is IEnumerable items))
                return value.ToString();
            return "[" + string.Join(", ", items.Cast<object>().Select(Show)) + "]";
        }

        static void ShowControl(Control control)
        {
            Form form = control as Form;
            if (form == null)
            {
                form = new Form { Text = control.GetType().Name, Width = Math.Max(400, control.Width + 40), Height = Math.Max(300, control.Height + 60) };
                form.Controls.Add(control);
            }
            if (int.TryParse(Environment.GetEnvironmentVariable("HOSTCALL_SECONDS"), out int seconds))
            {
                var timer = new Timer { Interval = seconds * 1000 };
                timer.Tick += (s, e) => { timer.Stop(); form.Close(); };
                timer.Start();
            }
            Application.Run(form);
        }
    }
}
