using System;
using System.Collections.Generic;
using UnityEngine; // needed for Unity stuff
/*
 * Class to represent a line
 * each section is a continuum line
 * a line is formed by several sections
 *      - sections permit us to save what each hit point is
 *      - the hit points are saved relative to the head so when it moves the points
 *        can be easily updated 
 * origin and destiny - only for visualization purposes
 */
public class Line
{

    public static string prefabDotName = "Dot"; // Name of the prefab
    /// <summary>
    /// These static loads run once, when the Line type is first used, so the assets must be in a
    /// Resources folder. A missing asset leaves the field null.
    /// </summary>
    public static GameObject DotPrefab = Resources.Load(prefabDotName, typeof(GameObject)) as GameObject;
    public static Material mater = Resources.Load("LineMaterial", typeof(Material)) as Material;

    private GameObject TheHead;
    private GameObject textPrefab;
    private string originName;
    private string destinyName;
    /// <summary>
    /// This counts every Line constructed and never decreases, so ids stay unique for the lifetime
    /// of the process.
    /// </summary>
    private static int totalNumberLines = 0;
    private volatile int id;
    private List<GameObject> text3dList= new List<GameObject>();
    private List<GameObject> marks = new List<GameObject>();
    private List<List<RaycastHit>> hitSections = new List<List<RaycastHit>>();
    private List<GameObject> dotsSections = new List<GameObject>();
    /// <summary>
    /// localPoints runs parallel to hitSections: localPoints[s][i] is hitSections[s][i] converted
    /// to head-local space.
    /// </summary>
    public List<List<Vector3>> localPoints = new List<List<Vector3>>();
    /// <summary>
    /// Index of the last section, or -1 when there are none. CreateSection and RemoveLastSection
    /// keep it equal to NumberOfSections - 1.
    /// </summary>
    private int currentSection = -1;
    private int percentageOption;

    /// <summary>
    /// The default names read the counter before the constructor body increments it, so the first
    /// line gets "Orig0"/"Dest0" and id 0.
    /// </summary>
    public Line():this("Orig" + totalNumberLines, "Dest" + totalNumberLines, new List<RaycastHit>())
    {
    }

    public Line(List<RaycastHit> hits) : this("Orig" + totalNumberLines, "Dest" + totalNumberLines, hits)
    { }

    public Line(string originName, string destinyName, List<RaycastHit> hits)
    {
       
        this.originName = originName;
        this.destinyName = destinyName;
        
        TheHead = Controller.Instance.TheHead;
        // A head must exist before any Line is built, because every point is stored relative to
        // it.
        if (TheHead == null) throw new Exception("[ERROR] ExactEEG module: The head could not be loaded");
        Debug.Log("Cabeza: " + TheHead.name);

        textPrefab = Resources.Load("3dText", typeof(GameObject)) as GameObject;

        this.id = totalNumberLines++;
        // An empty hit list creates no section, so the line stays Empty and draws no dots.
        if (hits.Count > 0)
        {
            CreateSection();
            AddHitsToSection(hits);
            DrawGeneratingNextSection();
        }
    }


    #region PROPERTIES
    public string OriginName
    {
        get { return originName; }
    }

    public string DestinyName
    {
        get { return destinyName; }
    }
    public int CurrentSection
    {
        get
        {
            return currentSection;
        }

    }
    public int Id
    {
        get
        {
            return id;
        }
    }
    public int PercentageOption
    {
        get
        {
            return percentageOption;
        }
    }

    #endregion
    /// <summary>
    /// adds new section
    /// </summary>
    public void CreateSection()
    {
        List<RaycastHit> hits = new List<RaycastHit>();
        List<Vector3> points = new List<Vector3>();
        this.hitSections.Add(hits);
        this.localPoints.Add(points);
        currentSection++;
    }

    public int NumberOfSections
    {
        get
        {
            return this.hitSections.Count;
        }
    }


    /// <summary>
    /// returns true if no section exists
    /// </summary>
    public bool Empty
    {
        get
        {
            return this.NumberOfSections == 0;
        }
    }

    /// <summary>
    ///  Delete All the line
    /// </summary>
    public void DeleteLine()
    {
        // Sections are removed from last to first, with their combined dot objects, until
        // currentSection reaches -1.
        while (currentSection > -1)
        {
            RemoveLastSection(true);
        }
        DeleteMarks();

    }

    /// <summary>
    /// Remove the las section in the line
    /// </summary>
    public void RemoveLastSection(bool deleteGameObjects)
    {
        if (currentSection >= 0)
        {
            this.hitSections[currentSection].Clear();
            this.hitSections.RemoveAt(currentSection);
            this.localPoints[currentSection].Clear();
            this.localPoints.RemoveAt(currentSection);
            // Pass false only when the current section has no combined dot object yet. Otherwise
            // dotsSections keeps an entry whose index no longer matches its section.
            if (deleteGameObjects)
            {
                // DeleteDots indexes by currentSection, so it must run before the decrement. It
                // destroys the runtime mesh explicitly because destroying the GameObject does not
                // free it.
                DeleteDots();
                this.dotsSections.RemoveAt(currentSection);
            }
            Debug.Log("Borrando  section " + currentSection);
                currentSection--;
        }
        else
        {
            Debug.Log("Error section " + currentSection);

        }
    }
    private void DeleteDots()
    {
        UnityEngine.Object.Destroy(this.dotsSections[currentSection].GetComponent<MeshFilter>().sharedMesh);
        UnityEngine.Object.Destroy(this.dotsSections[currentSection]);
    }
    /// <summary>
    /// Adds each of the given hits to the current section.
    /// 
    /// **Note : this function does not execute TRANSFORM POINT**
    /// 
    /// </summary>
    /// <param name="hits"></param>
    public void AddHitsToSection(List<RaycastHit> hits)
    {
        foreach (RaycastHit hit in hits)
        {
            AddHitToSection(hit);
        }

    }

    /// <summary>
    /// From the ui points in screen it calculates the raycasts to create a hit.
    /// Given that it can be a move in we need to check if the distance between the 
    /// last point of the previos section is within a valid id is not it will be 
    /// considered as an error
    /// </summary>
    /// <param name="screenDots"></param>
    /// <returns></returns>
    public bool Transform2dScreenDotsIntoHitPointsLine(List<Vector2> screenDots)
    {

        Vector3 lastHitPoint = new Vector3();
        // Despite its name, this becomes true once a previous hit exists, so the first hit is
        // never distance-checked.
        bool firstTime = false;
        foreach (Vector2 dot in screenDots)
        {
            RaycastHit hit = new RaycastHit();
            // Screen dots that miss the head are skipped, not treated as errors.
            if (Controller.findHit(dot, out hit))
            {
                if (firstTime)
                {
                    float dis = Vector3.Distance(hit.point, lastHitPoint);
                    // A jump of more than 0.1 world units between consecutive hits of this call
                    // discards the whole current section, including hits added earlier in this
                    // loop, and leaves its dot objects untouched.
                    if (dis > 0.1)
                    {

                        Debug.Log("Mucha distancia entre los puntos!");
                        RemoveLastSection(false);
                        return false;
                    }
                }
                AddHitToSection(hit);
                lastHitPoint = hit.point;
                firstTime = true;
            }
        }
        return true;
    }

    /// <summary>
    /// it adds the hit and the exact local position 
    /// in the head
    /// </summary>
    /// <param name="hit"></param>

    public void AddHitToSection(RaycastHit hit)
    {
            // A section must exist first; with currentSection at -1 this index throws.
            hitSections[currentSection].Add(hit);
            // The point is stored in head-local space so it can be moved back to world space after
            // the head moves; the RaycastHit itself keeps world coordinates.
            localPoints[currentSection].Add(TheHead.transform.InverseTransformPoint(hit.point));
        
    }
    public void DrawGeneratingNextSection()
    {
        List<GameObject> dots = new List<GameObject>();
        // One dot is made per hit and then merged into a single object appended to dotsSections.
        // Call this once per section so the indices stay aligned.
        foreach (RaycastHit hit in hitSections[currentSection])
        {
            dots.Add(drawPoint(hit));
        }
        Debug.Log(this.hitSections[currentSection].Count + " == " + dots.Count);
        if (this.hitSections[currentSection].Count != dots.Count)
        {
            throw new Exception("Error line");
        } 
            GameObject gameObject;
            CombineMeshes(dots, out gameObject);
            this.dotsSections.Add(gameObject);
    }

    private GameObject drawPoint(RaycastHit hit, Vector3 scale)
    {
        var dot = UnityEngine.Object.Instantiate(DotPrefab, TheHead.transform.TransformPoint(hit.point), Quaternion.identity);
        dot.transform.localScale = scale;
        dot.transform.SetParent(TheHead.transform);
        var normal = Controller.Instance.GetAvarageOfNormals(Controller.Instance.GetTrianglesIndexesOfHit(hit));
        dot.transform.rotation = Quaternion.LookRotation(normal);
        return dot;
    }

    // craw a game object in a hit point
    private GameObject drawPoint(RaycastHit hit)
    {
        var dot = UnityEngine.Object.Instantiate(DotPrefab, hit.point, Quaternion.identity);
        dot.transform.SetParent(TheHead.transform);
        var normal = Controller.Instance.GetAvarageOfNormals(Controller.Instance.GetTrianglesIndexesOfHit(hit));
        // The dot faces the average normal of the triangles under the hit, so it lies flat on the
        // surface.
        dot.transform.rotation = Quaternion.LookRotation(normal);
        return dot;
    }

    /// <summary>
    /// Draw the mark at the firt point using the percentages.
    /// </summary>
    /// <param name="percentages"></param>
    public void DrawMarksLine(List<float> percentages, int option)
    {
        // A null list only records the option and draws nothing, while an empty list falls back to
        // marks at fixed distances.
        if (ReferenceEquals(percentages, null))
        {
            percentageOption = option;
            return;
        }
        if (percentages.Count < 1)
        {
            DrawMarksDistanceLine(option);
            return;
        }
        CreateText(0, 0, this.originName);
        CreateText(currentSection , hitSections[currentSection].Count - 1, this.destinyName);
        this.percentageOption = option;
        float distance = GetDistance();
        foreach ( float percentage in percentages)
        {
            int sectionIndex, index;
            // Percentages are fractions (0.25 is labelled "25%"). A value the line never reaches
            // leaves both indices at -1, and the lookups below then throw.
            GetHitIndexInThatPercentage(distance, percentage, out sectionIndex, out index);
            Debug.Log("Distance: " + distance + " sectionIndex: " + sectionIndex + " index: " +index);

                CreateText(sectionIndex, index, (percentage*100)+"%");
                Vector3 point = this.TheHead.transform.TransformPoint(localPoints[sectionIndex][index]);
                CreateSphere(point, Color.blue);
        }
        
        Debug.Log ("A) distance: " + distance);

    }


    public void GetAllPoints(out List<Vector3> exactPositon, out List<RaycastHit> normalPoints)
    {
        exactPositon = new List<Vector3>();
        normalPoints = new List<RaycastHit>();
        for (int i = 0; i < this.localPoints.Count; i++)
        {
            for (int j = 0; j < this.localPoints[i].Count; j++)
            
            {
                exactPositon.Add(this.TheHead.transform.TransformPoint(this.localPoints[i][j]));
                normalPoints.Add(this.hitSections[i][j]);
            }
        }

    }

    /// <summary>
    /// Draw marks along the line at regular distance steps.
    /// </summary>
    /// <param name="option"></param>
    public void DrawMarksDistanceLine(int option)
    {
        this.percentageOption = option;
        Color c1 = Color.blue;
        List<Vector3> exactPositon;
        List<RaycastHit>  normalPoints;
        GetAllPoints(out exactPositon, out normalPoints);
        float distance = GetDistance();
        float step = 0.1f;
        float dis = 0;
        // This throws when the line has no points.
        CreateSphere(exactPositon[0], c1);
        // The start label is always "0". The labels are dis * 10, so 0.1 world units reads "1".
        CreateText(exactPositon[0], normalPoints[0], System.Math.Round(dis*10, 2) + "");
        for (int i = 0; i < exactPositon.Count - 1; i++)
        {
            Vector3 point1 = exactPositon[i];
            Vector3 point2 = exactPositon[i + 1];
            // dis accumulates over all points in order, including the jump from one section's last
            // point to the next section's first, which GetDistance leaves out.
            dis += Vector3.Distance(point1, point2);
            if (dis >= step)
            {
                step = step + 0.1f;
                // Intermediate marks closer than 0.05 to the total length are skipped, so they do
                // not crowd the end label.
                if (distance - dis >= 0.05f) { 
                    CreateSphere(point2, c1);
                    CreateText(point2, normalPoints[i + 1], System.Math.Round(dis*10, 0) + "");
                }

            }
        }


        CreateSphere(exactPositon[exactPositon.Count - 1], c1);

        CreateText(exactPositon[exactPositon.Count-1], normalPoints[normalPoints.Count-1], System.Math.Round(dis*10, 2) + "");

    }

    public void DeleteMarks()
    {
        foreach (GameObject go in marks)
        {
            UnityEngine.Object.Destroy(go);
        }
        marks.Clear();
    }
    /// <summary>
    /// Gets the distance of the line. It adds the distance of al the section
    /// </summary>
    /// <returns></returns>
    public float GetDistance()
    {
        float distance = 0;
        // Only distances within each section are summed; gaps between sections are not counted.
        for (int i = 0; i <= currentSection; i ++)
        {
            distance += GeDistanceSection(i);
        }
        return distance;
    }
    /// <summary>
    /// The list must hold head-local points, because each one is converted to world space here.
    /// </summary>
    public float GetDistance(List<Vector3> list)
    {
        float distance = 0;
        for (int i = 0; i < list.Count - 1; i++)
        {
            Vector3 point1 = this.TheHead.transform.TransformPoint(list[i]);
            Vector3 point2 = this.TheHead.transform.TransformPoint(list[i + 1]);
            distance += Vector3.Distance(point1, point2);
        }
        return distance;
    }
    /// <summary>
    /// Gets the distance of a section in the line.
    /// </summary>
    /// <param name="sectionIndex"></param>
    /// <returns></returns>
    public float GeDistanceSection(int sectionIndex)
    {
        int i = 0;
        float distance = 0;
        List<Vector3> list = this.localPoints[sectionIndex];
        for (i = 0; i < list.Count - 1; i++)
        {
            Vector3 point1 = this.TheHead.transform.TransformPoint(list[i]);
            Vector3 point2 = this.TheHead.transform.TransformPoint(list[i + 1]);
            distance += Vector3.Distance(point1, point2);
        }
        return distance;
    }

    /// <summary>
    /// Get the hit which corresponds to such percentage, so section index is the index of the 
    /// hit section array and index corresponds to the hit of such section in the corresponding 
    /// hit list of one section.
    /// </summary>
    /// <param name="distance"></param>
    /// <param name="percentage"></param>
    /// <param name="sectionIndex"></param>
    /// <param name="index"></param>
    public void GetHitIndexInThatPercentage(float distance, float percentage, out int sectionIndex, out int index)
    {
        sectionIndex = -1;
        index = -1;
        int indexTmp = -1;
        float distanceAllPoints = 0f;
        for (int i = 0; i <= currentSection; i ++)
        {
             indexTmp = GetHitIndexInThatPercentage(i, distance, ref distanceAllPoints, percentage);
            if (indexTmp != -1)
            {
                sectionIndex = i;
                index = indexTmp;
                break;
            }
        }
    }
    /// <summary>
    /// Gets the hit index in that percentage by adding the distances of the section
    /// to get the whole distance. The dinstance of all the previous sections are stored in 
    /// the parameter distanceAllPoints so as the distance percentage is higher than that number
    /// the percentage of such section is calcualted, so when it finds the percentage within such 
    /// section the index is returned
    /// </summary>
    /// <param name="sectionIndex"></param>
    /// <param name="distance"></param>
    /// <param name="distanceAllPoints"></param>
    /// <param name="percentage"></param>
    /// <returns>-1 if the percentage was not calculated, index otherwise</returns>
    private int GetHitIndexInThatPercentage(int sectionIndex, float distance, ref float distanceAllPoints, float percentage)
    {

        // distanceAllPoints carries on across sections, so the target is measured along the whole
        // line. A section with fewer than two points adds nothing and never matches.
        List<Vector3> list = this.localPoints[sectionIndex];
        int index = -1;
        for (int i = 0; i < list.Count - 1; i++)
        {
            Vector3 point1 = this.TheHead.transform.TransformPoint(list[i]);
            Vector3 point2 = this.TheHead.transform.TransformPoint(list[i + 1]);
            distanceAllPoints += Vector3.Distance(point1, point2);
            // Returns the start index of the segment that crosses the target. Example: segments of
            // 1, 1 and 1 with percentage 0.5 give a target of 1.5; the running sum first reaches 2
            // at i = 1, so the result is 1.
            if (distanceAllPoints >= distance * percentage)
            {
                Debug.Log ("-->" + percentage + ": "+distanceAllPoints+ " == "+distance*percentage);
                index = i;
                break;
            }
        }
        return index;

    }
    /// <summary>
    /// Gets the first local point of the current section (CurrentSection) in the line
    /// </summary>
    /// <returns></returns>
    public Vector3 GetFirstLocalPointOfTheCurrentSection()
    {
        if(!this.Empty)
            if(localPoints[currentSection].Count > 0)
                return localPoints[currentSection][0];

        // Reached when there are no sections or the current section has no points.
        throw new Exception("Error: GetFirstLocalPointOfTheCurrentSection()");
    }
    /// <summary>
    /// Creates the text at the point of the line.
    /// The index to be passed alongside with the  sectionIndex are passed in order to 
    /// compare the reality with the created  markes
    /// </summary>
    /// <param name="sectionIndex"></param>
    /// <param name="index"></param>
    /// <param name="text3D"></param>
    private void CreateText(int sectionIndex, int index, string text3D)
    {
        Vector3 point = this.TheHead.transform.TransformPoint(localPoints[sectionIndex][index]);
            RaycastHit hit = hitSections[sectionIndex][index];
        Vector3 normal = Controller.Instance.GetAvarageOfNormals(Controller.Instance.GetTrianglesIndexesOfHit(hit));

        GameObject g1;
        g1 = UnityEngine.Object.Instantiate(textPrefab);
        g1.transform.LookAt(normal);
        TextMesh t1 = g1.GetComponent<TextMesh>();
        t1.text = text3D;
        float scale = 0.0085f;
        Vector3 newScale = new Vector3(scale, scale, scale);
        // The label sits 0.075 units out along the surface normal so it is not buried in the mesh.
        g1.transform.position = point + normal * 0.075f;
        g1.transform.localScale = newScale;
        // SetParent keeps the world position, so the label moves with the head from here on.
        t1.transform.SetParent(this.TheHead.transform);
        text3dList.Add(g1);
        // Every mark goes into marks so DeleteMarks can destroy it.
        this.marks.Add(g1);
    }

    private void CreateText(Vector3 point, RaycastHit hit, string text3D)
    {
  
        Vector3 normal = Controller.Instance.GetAvarageOfNormals(Controller.Instance.GetTrianglesIndexesOfHit(hit));

        GameObject g1;
        g1 = UnityEngine.Object.Instantiate(textPrefab);
        g1.transform.LookAt(normal);
        TextMesh t1 = g1.GetComponent<TextMesh>();
        t1.text = text3D;
        float scale = 0.0085f;
        Vector3 newScale = new Vector3(scale, scale, scale);
        g1.transform.position = point + normal * 0.075f;
        g1.transform.localScale = newScale;
        t1.transform.SetParent(this.TheHead.transform);
        text3dList.Add(g1);
        this.marks.Add(g1);
    }


    private void CreateCube(Vector3 point, RaycastHit hit, Color c)
    {
        GameObject cube;
        cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            cube.transform.localScale = new Vector3(0.05f, 0.025f, 0.01f);
        var normal = Controller.Instance.GetAvarageOfNormals(Controller.Instance.GetTrianglesIndexesOfHit(hit));
        cube.transform.rotation = Quaternion.LookRotation(normal);
        cube.transform.position = point;
   
         cube.GetComponent<Renderer>().material.color = c;
        cube.GetComponent<Collider>().enabled = false;
        cube.GetComponent<BoxCollider>().enabled = false;
        cube.transform.SetParent(TheHead.transform);
         marks.Add(cube);
    }

    private void CreateSphere(Vector3 point, Color c)
    {
        float scale = 0.04f;

        GameObject sphere;
        sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);    
         Vector3 newScale = new Vector3(scale, scale, scale);
        sphere.transform.position = point;
        sphere.GetComponent<Renderer>().material.color = c;
        sphere.transform.localScale = newScale;
        // A disabled collider takes no part in physics raycasts, so the marker cannot be hit in
        // place of the head.
        sphere.GetComponent<Collider>().enabled = false;
        sphere.GetComponent<SphereCollider>().enabled = false;
        sphere.transform.SetParent(TheHead.transform);
        marks.Add(sphere);
    }

    #region MESHCOMBINER
    /// <summary>
    /// Given a list of the dots of a section it combines the children meshes of all dot this results each line
    /// in a child of the a section game object, so as when the head moves all the dots in the line are moved with it
    /// because it is the parent and not the dots.
    /// fuente: http://wiki.unity3d.com/index.php/CombineChildren
    /// </summary>
    /// <param name="dots">List of the dots of a section</param>
    public void CombineMeshes(List<GameObject> dots, out GameObject meshCombiner)
    {

        meshCombiner = new GameObject();
        meshCombiner.transform.position = (Vector3.zero);
        meshCombiner.AddComponent<MeshFilter>();
        meshCombiner.AddComponent<MeshRenderer>();



        List<MeshFilter> dotsFilter = new List<MeshFilter>();
        foreach (GameObject dot in dots)
        {
                dotsFilter.Add(dot.GetComponent<MeshFilter>());
        }



        //Combine Meshes
        CombineInstance[] combine = new CombineInstance[dotsFilter.Count];
        for (int j = 0; j < dotsFilter.Count; j++)
        {
            // Destroy only takes effect at the end of the frame, so the dot is deactivated first
            // to keep it from rendering alongside the combined mesh.
            dotsFilter[j].gameObject.SetActive(false);
            combine[j].mesh = dotsFilter[j].sharedMesh;
            // Vertices are baked in world space. This matches only because the combiner sits at
            // the origin with identity rotation and scale.
            combine[j].transform = dotsFilter[j].transform.localToWorldMatrix;
            UnityEngine.Object.Destroy(dotsFilter[j].gameObject);
        }
        Mesh combinedMesh = new Mesh();
        // Merging into one submesh lets the single material below cover every dot.
        combinedMesh.CombineMeshes(combine, true);
        meshCombiner.transform.GetComponent<MeshFilter>().sharedMesh = combinedMesh;
        meshCombiner.transform.gameObject.SetActive(true);
        foreach (GameObject go in dots)
        {
            UnityEngine.Object.Destroy(go);

        }
        AssignMaterial(meshCombiner);
        meshCombiner.transform.GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();
        meshCombiner.transform.GetComponent<MeshFilter>().sharedMesh.RecalculateNormals();
        // With the world position kept, the combined dots follow the head's parent rather than the
        // head.
        meshCombiner.transform.SetParent(TheHead.transform.parent);


    }

    private void AssignMaterial(GameObject gameObject)
    {

        gameObject.GetComponent<Renderer>().material = mater;
    }

    private void ChangeColorMaterial(GameObject gameObject, Color c)
    {
        // Reading renderer.material makes a per-renderer copy of the shared material, so
        // recolouring one section leaves other lines unchanged.
        gameObject.GetComponent<Renderer>().material.color = c;
    }

    #endregion

    #region selectDeselect
    public void SelectLine()
    {
        ChangeColor(Color.yellow);
    }

    public void DeselectLine()
    {
        ChangeColor(Color.black);
    }
    private void ChangeColor(Color color)
    {
        // This assumes every section up to currentSection has a combined dot object in
        // dotsSections.
        for (int i = 0; i <= currentSection; i++)
        {
            ChangeColorMaterial(this.dotsSections[i], color);

        }
    }
    #endregion
}
