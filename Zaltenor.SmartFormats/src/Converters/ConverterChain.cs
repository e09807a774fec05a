/*
 * Runs a list of converters as one converter, passing each one's output to the next in the order
 * they were added through AddConverter. Convert stops with null as soon as a step yields null.
 * Properties reads and writes the settings of the last converter, and Dispose disposes each
 * converter held.
 */
namespace Zaltenor.SmartFormats.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;

    using Zaltenor.SmartFormats.Mergers;
    using Zaltenor.Toys;

    /// <summary>
    /// Цепровка конвертеров для сложных значений
    /// преобразования.
    /// </summary>
    internal sealed class ConverterChain : IConverter
    {
        /// <summary>
        /// Рекомендованный набор конвертеров.
        /// </summary>
        private List<IConverter> cnvlist = new List<IConverter>();

        /// <summary>
        /// Внутреннее конструирование.
        /// </summary>
        internal ConverterChain()
        {
        }

        #region Overrides of BaseConverter

        /// <summary>
        /// Конвертирует данные в плоский текстовый формат
        /// </summary>
        /// <param name="data">Данные для конвертирования</param>
        /// <returns>Результат конвертирования</returns>
        public IConvData Convert(IConvData data)
        {
            // With exactly one converter, its result is returned directly, null included.
            if (cnvlist.Count == 1)
            {
                return cnvlist[0].Convert(data);
            }
            else
            {
                // Example: with A then B, B gets A's output and the chain returns B's; if A
                // returns null, B is not called. With no converters the input comes back
                // unchanged.
                foreach (IConverter conv in cnvlist)
                {
                    IConvData tmp = conv.Convert(data);
                    if (tmp != null)
                    {
                        data = tmp;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Освобождение рессурсов
        /// </summary>
        public void Dispose()
        {
            // just in case
            foreach (var ic in this.cnvlist)
            {
                ic.Dispose();
            }
        }

        #endregion

        internal void AddConverter(IConverter ic)
        {
            this.cnvlist.Add(ic);
        }

        public PropertyStorage Properties
        {
            get
            {
                // With no converters the getter returns a fresh empty storage and the setter
                // discards the value.
                if (this.cnvlist.Count > 0)
                {
                    return this.cnvlist[this.cnvlist.Count - 1].Properties;
                }
                else
                {
                    return new PropertyStorage();
                }
            }
            set
            {
                if (this.cnvlist.Count > 0)
                {
                    this.cnvlist[this.cnvlist.Count - 1].Properties = value;
                }
            }
        }
    }
}
