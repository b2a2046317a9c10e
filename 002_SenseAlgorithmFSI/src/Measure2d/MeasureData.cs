/*
 * Carries the outcome of one measurement and the display settings for one overlay. MeasureData
 * records whether the measurement ran, its value, its tolerance bounds, the pass verdict, an error
 * text and the HALCON objects to draw. Its setters raise PropertyChanged through SetProperty only
 * when the value actually changes. ShowItem holds colour, line width, draw mode and the object to
 * draw, and raises PropertyChanged on every assignment.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Sense.Algorithm.FSI.Measure2d
{
    public class MeasureData : ObservableObject, IDisposable
    {
        /// <summary>
        /// Success means a value was measured. Passed means that value lies within the bounds. A
        /// result can therefore be successful and still fail the tolerance check.
        /// </summary>
        private bool success = false;
        public bool Success
        {
            get => success;
            set => SetProperty(ref success, value);
        }

        /// <summary>
        /// This default is kept when no failure path writes a message, for example when an
        /// exception was only logged or the inputs were null.
        /// </summary>
        private string errMsg = "其他";

        /// <summary>
        /// 失败原因
        /// </summary>
        public string ErrMsg
        {
            get => errMsg;
            set => SetProperty(ref errMsg, value);
        }

        private int id;

        public int Id
        {
            get => id;
            set => SetProperty(ref id, value);
        }

        private string name = "";

        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }
        /// <summary>
        /// Lower and upper tolerance bounds, copied from the measurement info. Both are inclusive
        /// in the pass test.
        /// </summary>
        private double valueDown;

        public double ValueDown
        {
            get => valueDown;
            set => SetProperty(ref valueDown, value);
        }

        private double valueUp;

        public double ValueUp
        {
            get => valueUp;
            set => SetProperty(ref valueUp, value);
        }

        /// <summary>
        /// The measured value rounded to two decimals: a diameter, or a mean distance between two
        /// lines.
        /// </summary>
        private double data;

        public double Data
        {
            get => data;
            set => SetProperty(ref data, value);
        }

        /// <summary>
        /// True when ValueDown &lt;= Data &lt;= ValueUp. For example, with bounds 24.5 and 25.0, a
        /// value of 24.69 passes.
        /// </summary>
        private bool passed;
        public bool Passed
        {
            get => passed;
            set => SetProperty(ref passed, value);
        }

        /// <summary>
        /// Regions added by the measuring code for display: a fitted circle, or two fitted lines.
        /// This object disposes them.
        /// </summary>
        private List<HObject> hObjects = new List<HObject>();
        public List<HObject> HObjects
        {
            get => hObjects;
            set => SetProperty(ref hObjects, value);
        }

        /// <summary>
        /// Disposes each object and sets the list to null, after which HObjects.Add would throw. An
        /// empty list is left untouched and stays usable.
        /// </summary>
        public void Dispose()
        {
            if (HObjects != null && hObjects.Count > 0)
            {
                foreach (var item in HObjects)
                {
                    item?.Dispose();
                }
                HObjects.Clear();
                HObjects = null;
            }
        }
    }


    /// <summary>
    /// Unlike MeasureData, each setter raises PropertyChanged even when the new value equals the
    /// old one.
    /// </summary>
    public class ShowItem:IDisposable, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool isExtra = false;
        public bool IsExtra
        {
            get => isExtra;
            set
            {
                isExtra = value;
                if(PropertyChanged!=null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsExtra"));
                }
            }
        }

        private bool colored = false;
        /// <summary>
        /// 是否使用颜色
        /// </summary>
        public bool Colored
        {
            get => colored;
            set
            {
                colored = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Colored"));
                }
            }
        }

        /// <summary>
        /// A colour name passed on as text. Its default is "blue".
        /// </summary>
        private string color = "blue";
        public string Color
        {
            get => color;
            set {
                color = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Color"));
                }
            }
        }

        private int lineWidth = 1;
        public int LineWidth
        {
            get => lineWidth;
            set
            {
                lineWidth = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("LineWidth"));
                }
            }
        }

        /// <summary>
        /// Assigning a new object does not dispose the previous one. Only Dispose releases the
        /// current ShowObj, and it leaves the reference in place.
        /// </summary>
        private HObject showObj;
        public HObject ShowObj
        {
            get => showObj;
            set
            {
                showObj = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ShowObj"));
                }
            }
        }

        /// <summary>
        /// Draw mode passed on as text. Its default is "margin".
        /// </summary>
        private string draw = "margin";

        public string Draw
        {
            get => draw;
            set {
                draw = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Draw"));
                }
            }
        }

        public void Dispose()
        {
            ShowObj?.Dispose();
        }
    }
}
