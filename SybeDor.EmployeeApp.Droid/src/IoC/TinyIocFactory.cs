/*
 * Static wrapper around the shared TinyIoC container. Every registration also records a type in a
 * list, and BuildUp uses that list to fill an object's null properties whose declared type exactly
 * matches a recorded type. Constructor injection and property injection therefore share the same
 * bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TinyIoC;
using SybeDor.Core.Interface;
using SybeDor.EmployeeApp.Droid.Activities;

namespace SybeDor.EmployeeApp.Droid.IoC
{
    public static class TinyIocFactory
    {
        //Container
        static TinyIoCContainer _container = TinyIoCContainer.Current;

        //List dedicated to ease the injection of properties
        static List<Type> _registeredTypes = new List<Type>();

        /// <summary>
        /// Add a binding to the IOC
        /// </summary>
        /// <typeparam name="T1">The interface to bind</typeparam>
        /// <typeparam name="T2">The type that will be inject when the interface is requiered</typeparam>
        public static TinyIoCContainer.RegisterOptions RegisterBinding<T1, T2>()
            where T1 : class
            where T2 : class, T1
        {
            var registerOptions = _container.Register<T1, T2>();
            // Records the interface, not the implementation, so BuildUp fills only properties
            // typed as T1.
            _registeredTypes.Add(typeof(T1));
            return registerOptions;
        }

        /// <summary>
        /// Add a type to the IOC
        /// </summary>
        /// <param name="type">The type to register</param>
        public static TinyIoCContainer.RegisterOptions RegisterBinding(Type type)
        {
            var registerOptions = _container.Register(type);
            // A type registered twice is listed twice; BuildUp's Any check is unaffected by this.
            _registeredTypes.Add(type);
            return registerOptions;
        }

        /// <summary>
        /// Constructor injection
        /// </summary>
        /// <typeparam name="T">The type that has to be constructed</typeparam>
        public static T Resolve<T>()
            where T : class
        {
            // Throws the container's resolution exception when T cannot be resolved, whereas
            // BuildUp swallows such failures.
            return _container.Resolve<T>();
        }

        /// <summary>
        /// Property injection
        /// </summary>
        /// <param name="input">The instance that should be inject</param>
        public static void BuildUp(object input)
        {
            //let this linq request iterate only on the managed types (registered through _container)
            foreach (var property in input.GetType().GetProperties().Where(property => _registeredTypes.Any(x => x == property.PropertyType)))
            {
                var type = property.PropertyType;
                //try catch to prevent this from bubbling the exception
                if (_container.CanResolve(type) && property.GetValue(input, null) == null)
                    try
                    {
                        property.SetValue(input, _container.Resolve(type));
                    }
                    catch (Exception)
                    {
                        //if it does not resolve, it is not mandatory
                    }
            }
        }
    }
}
